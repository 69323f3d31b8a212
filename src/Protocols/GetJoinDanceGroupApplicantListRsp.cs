using Protocols.Error;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetJoinDanceGroupApplicantListRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
        [ProtoMember(22)]
        public List<JoinDanceGroupApplicantBody> ApplicantList;
        [ProtoMember(23)]
        public int TotalPage;
    }
}
