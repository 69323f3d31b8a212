using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneStateNtf : ProtoBody
    {
    }
}
