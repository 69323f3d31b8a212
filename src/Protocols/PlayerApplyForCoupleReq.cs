using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForCoupleReq : ProtoBody
    {
        [ProtoMember(21)]
        public ulong targetPlayerId;
        [ProtoMember(22)]
        public string applyMsg;
    }
}
