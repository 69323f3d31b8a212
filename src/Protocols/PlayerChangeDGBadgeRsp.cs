using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeDGBadgeRsp : ProtoBody
    {
    }
}
