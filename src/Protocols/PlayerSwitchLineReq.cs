using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSwitchLineReq : ProtoBody
    {
    }
}
