using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupActivityInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public List<DanceGroupActivityBriefBaseBody> ActivityList = new List<DanceGroupActivityBriefBaseBody>();
        [ProtoMember(3)]
        public int DailyExploit;
    }
}
