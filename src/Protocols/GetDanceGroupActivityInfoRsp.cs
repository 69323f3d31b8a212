using Protocols.Error;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupActivityInfoRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
        [ProtoMember(22)]
        public List<DanceGroupActivityBriefBaseBody> ActivityList;
        [ProtoMember(23)]
        public int DailyExploit;
    }
}
