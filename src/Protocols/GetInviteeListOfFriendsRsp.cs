/*
 * Protobuf reply embedding its request, with the PlayerBaseInfo invitee list at tag 2 and
 * totalPageCount at tag 3.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetInviteeListOfFriendsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public GetInviteeListOfFriendsReq req;

        [ProtoMember(2)]
        public List<PlayerBaseInfo> listInvitee = new List<PlayerBaseInfo>();

        [ProtoMember(3)]
        public int totalPageCount;
    }
}
