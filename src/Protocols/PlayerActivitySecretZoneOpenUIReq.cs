using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneOpenUIReq : ProtoBody
    {
    }
}
