/*
 * One member's entry: a nested PlayerBaseInfo, a participate flag, a contribution value and its
 * level, and a total score.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ParticipateMemberInfo
    {
        [ProtoMember(1)]
        public PlayerBaseInfo playerInfo;
        [ProtoMember(2)]
        public bool participate;
        [ProtoMember(3)]
        public int prepareContribution;
        [ProtoMember(4)]
        public int prepareContributionLevel;
        [ProtoMember(5)]
        public int totalScore;
    }
}
