using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAnswerApplyForMarryReq : ProtoBody
    {
    }
}
