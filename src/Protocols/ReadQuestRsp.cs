using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ReadQuestRsp : ProtoBody
    {
    }
}
