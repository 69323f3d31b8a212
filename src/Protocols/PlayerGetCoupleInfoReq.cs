/*
 * Request naming the target player by id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetPlayerId;
    }
}
