using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarPhaseNtf : ProtoBody
    {
        [ProtoMember(21)]
        public DanceGroupWarPhase phase;
        [ProtoMember(22)]
        public bool isEnroll;
        [ProtoMember(23)]
        public EDGJob job;
        [ProtoMember(24)]
        public int leftChallengeTimes;
        [ProtoMember(25)]
        public int totalChallengeTimes;
        [ProtoMember(26)]
        public DateTime enrollEndTime;
        [ProtoMember(27)]
        public DateTime prepareBeginTime;
        [ProtoMember(28)]
        public DateTime prepareEndTime;
        [ProtoMember(29)]
        public DateTime startEndTime;
    }
}
