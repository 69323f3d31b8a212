using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetDanceGroupRecordListRsp : ProtoBody
    {
    }
}
