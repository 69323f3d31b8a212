/*
 * Snapshot of one side of a challenge: the player's base info, a uint dance group id and the
 * group's name, a stage name, and the scoring figures (mark, grade, stars, combo count and
 * continuous perfect count).
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChallengerInfo
    {
        [ProtoMember(1)]
        public PlayerBaseInfo playerInfo;
        [ProtoMember(2)]
        public uint groupId;
        [ProtoMember(3)]
        public string danceGroupName;
        [ProtoMember(4)]
        public string stageName;
        [ProtoMember(5)]
        public int mark;
        [ProtoMember(6)]
        public EDanceGrade grade;
        [ProtoMember(7)]
        public int stars;
        [ProtoMember(8)]
        public int comboNum;
        [ProtoMember(9)]
        public int continuePerfectNum;
        /// <summary>
        /// Count per ERoundRank; the initializer means an object has an empty map rather than null
        /// when no ranks were sent.
        /// </summary>
        [ProtoMember(10)]
        public Dictionary<ERoundRank, int> dictRankNum = new Dictionary<ERoundRank, int>();
    }
}
