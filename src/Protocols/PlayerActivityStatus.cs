/*
 * Per-activity entry, not a ProtoBody: an id, an ACTIVITY_STATUS_TYPE status, an activity center
 * flag and three icon strings.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStatus
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public ACTIVITY_STATUS_TYPE activityStatus;

        [ProtoMember(3)]
        public bool isActivityCenter;

        [ProtoMember(4)]
        public string BigIcon;

        [ProtoMember(5)]
        public string SmallIconName;

        [ProtoMember(6)]
        public string SmallIconPath;
    }
}
