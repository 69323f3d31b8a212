using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishStarRankingListReq : ProtoBody
    {
    }
}
