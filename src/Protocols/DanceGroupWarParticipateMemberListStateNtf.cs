/*
 * Participant list state: an int maxParticipateCount and a list of ParticipateMemberInfo that
 * starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarParticipateMemberListStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int maxParticipateCount;
        [ProtoMember(2)]
        public List<ParticipateMemberInfo> participateMembers = new List<ParticipateMemberInfo>();
    }
}
