using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerUseWishStarReq : ProtoBody
    {
    }
}
