/*
 * Summary of one dance group: uint id, name, badge, level and rank, member count against a
 * maximum, current and max honor, resource, last week's boom, creation time, the leader's id,
 * name, sex, VIP flag and level, announcement and summary text, and a DanceGroupStatus, fields 1
 * to 20.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupBaseInfo
    {
        [ProtoMember(1)]
        public uint id;
        [ProtoMember(2)]
        public string name;
        [ProtoMember(3)]
        public int badgeIndex;
        [ProtoMember(4)]
        public int level;
        [ProtoMember(5)]
        public int rank;
        [ProtoMember(6)]
        public int memberCount;
        [ProtoMember(7)]
        public int MaxMemberCount;
        [ProtoMember(8)]
        public int curHonor;
        [ProtoMember(9)]
        public int maxHonor;
        [ProtoMember(10)]
        public int resource;
        [ProtoMember(11)]
        public int lastWeekBoom;
        [ProtoMember(12)]
        public DateTime createTime;
        [ProtoMember(13)]
        public ulong leaderId;
        [ProtoMember(14)]
        public string leaderName;
        /// <summary>
        /// leaderSex is a plain int here, while other contracts use a boolean or ESex for sex.
        /// </summary>
        [ProtoMember(15)]
        public int leaderSex;
        [ProtoMember(16)]
        public bool leaderIsVip;
        [ProtoMember(17)]
        public int leaderVipLevel;
        [ProtoMember(18)]
        public string announcement;
        [ProtoMember(19)]
        public string summary;
        [ProtoMember(20)]
        public DanceGroupStatus GroupStatus;
    }
}
