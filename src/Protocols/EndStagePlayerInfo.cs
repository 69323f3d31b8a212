/*
 * Protobuf-serializable per-player stage result: mark, grade, combo counts, counts per ERoundRank,
 * exp, intimacy, star light values and item rewards.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EndStagePlayerInfo
    {
        [ProtoMember(1)]
        public ulong id;
        [ProtoMember(2)]
        public int mark;
        /// <summary>
        /// Sent as the EDanceGrade integer, so S travels as 5; None is 0, the default, and is not
        /// written.
        /// </summary>
        [ProtoMember(3)]
        public EDanceGrade grade;
        [ProtoMember(4)]
        public int comboNum;
        [ProtoMember(5)]
        public int continuePerfectNum;
        /// <summary>
        /// Maps each ERoundRank to a count and starts empty, so a player with no entries arrives
        /// with an empty map.
        /// </summary>
        [ProtoMember(6)]
        public Dictionary<ERoundRank, int> dictRankNum = new Dictionary<ERoundRank, int>();
        [ProtoMember(7)]
        public int exp;
        [ProtoMember(8)]
        public int intimacy;
        [ProtoMember(9)]
        public int starLight;
        [ProtoMember(10)]
        public int starLightBottleIndex;
        [ProtoMember(11)]
        public List<ItemAddInfo> listItem = new List<ItemAddInfo>();
    }
}
