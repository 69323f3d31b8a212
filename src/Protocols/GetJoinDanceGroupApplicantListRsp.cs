using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetJoinDanceGroupApplicantListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public List<JoinDanceGroupApplicantBody> ApplicantList = new List<JoinDanceGroupApplicantBody>();
        [ProtoMember(3)]
        public int TotalPage;
    }
}
