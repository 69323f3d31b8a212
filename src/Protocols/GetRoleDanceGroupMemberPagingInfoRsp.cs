using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetRoleDanceGroupMemberPagingInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public List<DGMemberInfo> MemberList = new List<DGMemberInfo>();
        [ProtoMember(3)]
        public int TotalPage;
        [ProtoMember(4)]
        public int page;
    }
}
