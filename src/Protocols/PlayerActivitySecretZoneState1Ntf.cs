using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneState1Ntf : ProtoBody
    {
    }
}
