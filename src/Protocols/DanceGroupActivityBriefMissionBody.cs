/*
 * Mission summary subtype giving completed and total counts, for example 3 of 5 missions.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupActivityBriefMissionBody : DanceGroupActivityBriefBaseBody
    {
        [ProtoMember(1)]
        public int CompletedCount;
        [ProtoMember(2)]
        public int TotalCount;
    }
}
