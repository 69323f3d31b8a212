/*
 * Response with a target id and a WishStarRanking list that starts out empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishStarRankingListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetId;

        [ProtoMember(2)]
        public List<WishStarRanking> wishStarRankingList = new List<WishStarRanking>();
    }
}
