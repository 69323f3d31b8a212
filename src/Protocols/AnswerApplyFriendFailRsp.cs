using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AnswerApplyFriendFailRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID error;
    }
}
