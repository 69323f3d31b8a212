/*
 * War phase snapshot: the current DanceGroupWarPhase, an enroll flag, an EDGJob, left and total
 * challenge counts, and four DateTimes for enroll end, prepare begin and end, and start end.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarPhaseNtf : ProtoBody
    {
        [ProtoMember(1)]
        public DanceGroupWarPhase phase;
        [ProtoMember(2)]
        public bool isEnroll;
        [ProtoMember(3)]
        public EDGJob job;
        /// <summary>
        /// Left and total travel as separate ints, for example 2 left of 5 total challenges.
        /// </summary>
        [ProtoMember(4)]
        public int leftChallengeTimes;
        [ProtoMember(5)]
        public int totalChallengeTimes;
        [ProtoMember(6)]
        public DateTime enrollEndTime;
        [ProtoMember(7)]
        public DateTime prepareBeginTime;
        [ProtoMember(8)]
        public DateTime prepareEndTime;
        [ProtoMember(9)]
        public DateTime startEndTime;
    }
}
