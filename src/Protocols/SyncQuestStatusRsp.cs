using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SyncQuestStatusRsp : ProtoBody
    {
    }
}
