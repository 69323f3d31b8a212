using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSettingNtf : ProtoBody
    {
    }
}
