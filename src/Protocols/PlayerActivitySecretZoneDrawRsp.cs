using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneDrawRsp : ProtoBody
    {
    }
}
