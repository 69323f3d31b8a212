using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerLeaveDanceGroupReq : ProtoBody
    {
    }
}
