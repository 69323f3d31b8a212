/*
 * Dance group summary: id, name, badge, score and maximum score, resource level, and current and
 * total challenge times.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class WarMainUIDGBaseInfo
    {
        [ProtoMember(1)]
        public uint groupId;
        [ProtoMember(2)]
        public string groupName;
        [ProtoMember(3)]
        public int badge;
        [ProtoMember(4)]
        public int score;
        [ProtoMember(5)]
        public int maxScore;
        [ProtoMember(6)]
        public int resourceLevel;
        [ProtoMember(7)]
        public int curChallengeTimes;
        [ProtoMember(8)]
        public int totalChallengeTimes;
    }
}
