using Protocols.Error;
using ProtoBuf;
using Protocols.Error;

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
