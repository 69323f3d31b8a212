using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneResetRsp : ProtoBody
    {
    }
}
