using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AnswerApplyFriendReq : ProtoBody
    {
    }
}
