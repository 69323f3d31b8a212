using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishStarRankingListRsp : ProtoBody
    {
    }
}
