using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetQuestTemplateInfoReq : ProtoBody
    {
    }
}
