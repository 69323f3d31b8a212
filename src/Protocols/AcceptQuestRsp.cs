using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AcceptQuestRsp : ProtoBody
    {
    }
}
