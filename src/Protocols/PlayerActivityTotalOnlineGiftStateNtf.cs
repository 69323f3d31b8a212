/*
 * Online gift snapshot: activity id, float countdownSeconds toward countdownTargetId, a VIP
 * activation flag, target statuses and claimed items.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityTotalOnlineGiftStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public float countdownSeconds;

        [ProtoMember(3)]
        public int countdownTargetId;

        [ProtoMember(4)]
        public bool isActivateVip;

        [ProtoMember(5)]
        public List<ACTIVITY_TARGET_STATUS_TYPE> targetStatus = new List<ACTIVITY_TARGET_STATUS_TYPE>();

        /// <summary>
        /// claimedItems has no initializer, so it deserializes as null when the sender leaves it
        /// out.
        /// </summary>
        [ProtoMember(6)]
        public ActivityClaimedItems claimedItems;
    }
}
