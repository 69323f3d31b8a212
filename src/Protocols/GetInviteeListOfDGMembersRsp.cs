/*
 * Protobuf reply embedding its request, a total page count and the page's PlayerBaseInfo invitees,
 * a list that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetInviteeListOfDGMembersRsp : ProtoBody
    {
        [ProtoMember(1)]
        public GetInviteeListOfDGMembersReq req;
        [ProtoMember(2)]
        public int totalPageCount;
        [ProtoMember(3)]
        public List<PlayerBaseInfo> listInvitee = new List<PlayerBaseInfo>();
    }
}
