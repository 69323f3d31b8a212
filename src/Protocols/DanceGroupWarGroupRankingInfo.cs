/*
 * One row of a group ranking: uint group id, name, badge, president name, and int scores, stages,
 * total resource and honour bonus, fields 1 to 8.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarGroupRankingInfo
    {
        [ProtoMember(1)]
        public uint groupId;
        [ProtoMember(2)]
        public string groupName;
        [ProtoMember(3)]
        public int badge;
        [ProtoMember(4)]
        public string presidentName;
        [ProtoMember(5)]
        public int scores;
        [ProtoMember(6)]
        public int stages;
        [ProtoMember(7)]
        public int totalResource;
        [ProtoMember(8)]
        public int honourBonus;
    }
}
