using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAnswerApplyForCoupleReq : ProtoBody
    {
        [ProtoMember(21)]
        public EAnswerType answerType;
        [ProtoMember(22)]
        public ulong applyPlayerId;
        [ProtoMember(23)]
        public string applyMsg;
    }
}
