/*
 * Protobuf contract for one page: an icon name, a cost item id and count, a RankNum, the set of
 * rank indices already scraped, a reward list and a complate flag; the set and list start empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ScrapePageData
    {
        [ProtoMember(1)]
        public string BigIconName;

        [ProtoMember(2)]
        public int CostItemId;

        [ProtoMember(3)]
        public int CostItemNum;

        [ProtoMember(4)]
        public int RankNum;

        [ProtoMember(5)]
        public HashSet<int> alreadyScrapeRankeIndex = new HashSet<int>();

        [ProtoMember(6)]
        public List<ItemAddInfo> reward = new List<ItemAddInfo>();

        [ProtoMember(7)]
        public bool complate;
    }
}
