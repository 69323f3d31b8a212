/*
 * Response returning the EAnswerType answer alongside an ErrorID result code.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAnswerApplyForCoupleRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
        [ProtoMember(2)]
        public EAnswerType answerType;
    }
}
