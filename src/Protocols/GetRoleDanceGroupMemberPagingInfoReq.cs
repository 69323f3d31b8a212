/*
 * Protobuf request for page number page of the members of group GroupId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRoleDanceGroupMemberPagingInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public int page;
    }
}
