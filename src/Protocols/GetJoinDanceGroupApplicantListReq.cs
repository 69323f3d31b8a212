/*
 * Protobuf request for page number page of the join applicants of group GroupId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetJoinDanceGroupApplicantListReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public int page;
    }
}
