using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSettingRsp : ProtoBody
    {
    }
}
