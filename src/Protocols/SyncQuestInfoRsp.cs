using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SyncQuestInfoRsp : ProtoBody
    {
    }
}
