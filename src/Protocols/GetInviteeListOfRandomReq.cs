/*
 * Protobuf request for a page of random invitees, selected by pageIndex.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetInviteeListOfRandomReq : ProtoBody
    {
        [ProtoMember(1)]
        public int pageIndex;
    }
}
