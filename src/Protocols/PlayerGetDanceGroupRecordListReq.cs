using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetDanceGroupRecordListReq : ProtoBody
    {
    }
}
