/*
 * Ranking entry with a dance group name, its total star light and a list of reward items that
 * starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class StarLightRankingInfo
    {
        [ProtoMember(1)]
        public string danceGroupName;

        [ProtoMember(2)]
        public int totalStarLight;

        [ProtoMember(3)]
        public List<ItemAddInfo> rewards = new List<ItemAddInfo>();
    }
}
