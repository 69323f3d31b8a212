using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerUseWishStarRsp : ProtoBody
    {
    }
}
