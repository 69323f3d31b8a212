/*
 * Protobuf reply with an ErrorID, one page of JoinDanceGroupApplicantBody entries, which arrive
 * null when none are sent, and TotalPage.
 */
using Protocols.Error;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetJoinDanceGroupApplicantListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public List<JoinDanceGroupApplicantBody> ApplicantList;
        [ProtoMember(3)]
        public int TotalPage;
    }
}
