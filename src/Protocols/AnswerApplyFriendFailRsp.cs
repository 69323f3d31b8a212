using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AnswerApplyFriendFailRsp : ProtoBody
    {
    }
}
