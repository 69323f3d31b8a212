/*
 * Returns StarLightRankingInfo entries and a rewardAvailable flag; the ranking list starts empty,
 * not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<StarLightRankingInfo> rankingList = new List<StarLightRankingInfo>();

        [ProtoMember(2)]
        public bool rewardAvailable;
    }
}
