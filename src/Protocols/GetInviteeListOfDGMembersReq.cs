/*
 * Protobuf request for one invitee page, selected by pageIndex.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetInviteeListOfDGMembersReq : ProtoBody
    {
        [ProtoMember(1)]
        public int pageIndex;
    }
}
