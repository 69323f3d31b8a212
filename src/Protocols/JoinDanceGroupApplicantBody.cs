/*
 * Describes one applicant: a 64-bit roleId, name, level, sex and VIP flags, VIP level, online
 * state and an int leftTime. It is a standalone contract and does not derive from ProtoBody.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class JoinDanceGroupApplicantBody
    {
        [ProtoMember(1)]
        public ulong roleId;
        [ProtoMember(2)]
        public string name;
        [ProtoMember(3)]
        public int level;
        [ProtoMember(4)]
        public bool isMale;
        [ProtoMember(5)]
        public bool isVip;
        [ProtoMember(6)]
        public int vipLevel;
        [ProtoMember(7)]
        public bool isOnline;
        [ProtoMember(8)]
        public int leftTime;
    }
}
