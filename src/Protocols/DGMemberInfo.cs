/*
 * Per-member record: ulong id, name, level, male and VIP flags with VIP level, EDGJob, a short
 * status code with its display name, contribution, merits, an online flag and a logout time,
 * fields 1 to 13.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DGMemberInfo
    {
        [ProtoMember(1)]
        public ulong id;
        [ProtoMember(2)]
        public string name;
        [ProtoMember(3)]
        public int level;
        [ProtoMember(4)]
        public bool isMale;
        [ProtoMember(5)]
        public bool isVIP;
        [ProtoMember(6)]
        public int vipLevel;
        [ProtoMember(7)]
        public EDGJob job;
        [ProtoMember(8)]
        public short status;
        [ProtoMember(9)]
        public string statusName;
        [ProtoMember(10)]
        public int contribution;
        [ProtoMember(11)]
        public int merits;
        [ProtoMember(12)]
        public bool isOnline;
        /// <summary>
        /// logoutTime is a plain int, unlike the DateTime fields other contracts use for times.
        /// </summary>
        [ProtoMember(13)]
        public int logoutTime;
    }
}
