/*
 * Protobuf reply with an ErrorID, one page of DGMemberInfo entries, which arrive null when none
 * are sent, TotalPage and the page number.
 */
using Protocols.Error;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRoleDanceGroupMemberPagingInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public List<DGMemberInfo> MemberList;
        [ProtoMember(3)]
        public int TotalPage;
        [ProtoMember(4)]
        public int page;
    }
}
