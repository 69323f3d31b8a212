/*
 * Request sending a target player id and a free-text application message.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForCoupleReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetPlayerId;
        [ProtoMember(2)]
        public string applyMsg;
    }
}
