/*
 * Protobuf reply with one page of sign-in members plus group-wide figures: signed-in and total
 * member counts, a list of counts and WeeklySignInTimes.
 */
using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivitySignInInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        /// <summary>
        /// PageIndex and TotalPageCount are plain ints; nothing in this class relates one to the
        /// other.
        /// </summary>
        [ProtoMember(2)]
        public int PageIndex;
        [ProtoMember(3)]
        public int TotalPageCount;
        [ProtoMember(4)]
        public List<DGActivitySignInMemberBody> SignInMemberSet = new List<DGActivitySignInMemberBody>();
        [ProtoMember(5)]
        public int SignedInMemberCount;
        [ProtoMember(6)]
        public int TotalMemberCount;
        [ProtoMember(7)]
        public List<int> SignedInMemberCounts = new List<int>();
        [ProtoMember(8)]
        public int WeeklySignInTimes;
    }
}
