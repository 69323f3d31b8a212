/*
 * Request naming the target by a ulong id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetId;
    }
}
