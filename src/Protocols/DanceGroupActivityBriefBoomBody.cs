/*
 * Boom summary subtype; its fields sit in the subtype's own nested message, so tag 1 here does not
 * clash with the base Type.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupActivityBriefBoomBody : DanceGroupActivityBriefBaseBody
    {
        [ProtoMember(1)]
        public int WeeklyBoomPoints;
        [ProtoMember(2)]
        public int maxWeeklyBoomPoints;
    }
}
