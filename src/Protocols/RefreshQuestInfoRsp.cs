using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RefreshQuestInfoRsp : ProtoBody
    {
    }
}
