/*
 * Request naming the target by a ulong id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishStarRecordReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetId;
    }
}
