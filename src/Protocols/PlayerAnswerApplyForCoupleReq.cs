/*
 * Answer to a couple application: the applicant's id, an EAnswerType value, and oath and message
 * strings that are null when not sent.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAnswerApplyForCoupleReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong applyPlayerId;
        [ProtoMember(2)]
        public EAnswerType answerType;
        [ProtoMember(3)]
        public string oath;
        [ProtoMember(4)]
        public string applyMsg;
    }
}
