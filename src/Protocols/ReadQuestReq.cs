using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ReadQuestReq : ProtoBody
    {
    }
}
