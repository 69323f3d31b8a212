/*
 * Response bundling, for one target id, a wish map keyed by integer together with ranking and
 * record lists; the lists use the same types that the separate ranking and record responses
 * return, and all three start out empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetId;

        [ProtoMember(2)]
        public Dictionary<int, WishItem> wishMap = new Dictionary<int, WishItem>();

        [ProtoMember(3)]
        public List<WishStarRanking> wishStarRankingList = new List<WishStarRanking>();

        [ProtoMember(4)]
        public List<WishStarRecord> wishStarRecordList = new List<WishStarRecord>();
    }
}
