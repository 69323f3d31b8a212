using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SubmitQuestReq : ProtoBody
    {
    }
}
