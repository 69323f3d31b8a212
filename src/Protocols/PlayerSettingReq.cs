using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSettingReq : ProtoBody
    {
    }
}
