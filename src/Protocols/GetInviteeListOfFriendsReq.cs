/*
 * Protobuf request for one page of invitees, selected by pageIndex.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetInviteeListOfFriendsReq : ProtoBody
    {
        [ProtoMember(1)]
        public int pageIndex;
    }
}
