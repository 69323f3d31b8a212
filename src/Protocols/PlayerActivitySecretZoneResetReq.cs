using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneResetReq : ProtoBody
    {
    }
}
