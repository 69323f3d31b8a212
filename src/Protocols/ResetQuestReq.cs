using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ResetQuestReq : ProtoBody
    {
    }
}
