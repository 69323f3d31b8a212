using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAnswerApplyForCoupleRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
        [ProtoMember(22)]
        public EAnswerType answerType;
    }
}
