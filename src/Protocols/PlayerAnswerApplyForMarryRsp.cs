using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAnswerApplyForMarryRsp : ProtoBody
    {
    }
}
