using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ResetQuestRsp : ProtoBody
    {
    }
}
