using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeDGBadgeReq : ProtoBody
    {
    }
}
