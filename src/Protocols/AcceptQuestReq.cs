using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AcceptQuestReq : ProtoBody
    {
    }
}
