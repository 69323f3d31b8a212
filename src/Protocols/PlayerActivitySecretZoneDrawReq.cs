using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneDrawReq : ProtoBody
    {
    }
}
