using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerLeaveDanceGroupRsp : ProtoBody
    {
    }
}
