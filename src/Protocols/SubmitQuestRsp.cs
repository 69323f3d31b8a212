using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SubmitQuestRsp : ProtoBody
    {
    }
}
