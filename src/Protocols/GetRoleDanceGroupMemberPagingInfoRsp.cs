using Protocols.Error;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRoleDanceGroupMemberPagingInfoRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
        [ProtoMember(22)]
        public List<DGMemberInfo> MemberList;
        [ProtoMember(23)]
        public int TotalPage;
        [ProtoMember(24)]
        public int page;
    }
}
