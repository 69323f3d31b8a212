/*
 * Protobuf reply with a DanceGroupOverallInfoBody, an EDGJobAuthority list, a DGMemberInfo and
 * DismissLeftTime; the list starts empty, and the two objects may arrive null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRoleDanceGroupInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public DanceGroupOverallInfoBody GroupInfo;
        [ProtoMember(2)]
        public List<EDGJobAuthority> AuthorityList = new List<EDGJobAuthority>();
        [ProtoMember(3)]
        public DGMemberInfo MemberInfo;
        [ProtoMember(4)]
        public int DismissLeftTime;
    }
}
