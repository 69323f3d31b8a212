/*
 * Challenge result: a win flag, int starCount and guildStarCount, an isOccupy flag, and an
 * EndStageNtf with stage details, fields 1 to 5.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarChallengeResultNtf : ProtoBody
    {
        [ProtoMember(1)]
        public bool winOrLose;
        [ProtoMember(2)]
        public int starCount;
        [ProtoMember(3)]
        public int guildStarCount;
        [ProtoMember(4)]
        public bool isOccupy;
        [ProtoMember(5)]
        public EndStageNtf stageInfo;
    }
}
