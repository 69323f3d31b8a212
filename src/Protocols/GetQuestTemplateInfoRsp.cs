using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetQuestTemplateInfoRsp : ProtoBody
    {
    }
}
