using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSwitchLineRsp : ProtoBody
    {
    }
}
