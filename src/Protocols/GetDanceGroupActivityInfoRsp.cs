/*
 * Protobuf reply with an ErrorID, DanceGroupActivityBriefBaseBody entries and DailyExploit; the
 * activity list arrives null when none are sent.
 */
using Protocols.Error;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupActivityInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public List<DanceGroupActivityBriefBaseBody> ActivityList;
        [ProtoMember(3)]
        public int DailyExploit;
    }
}
