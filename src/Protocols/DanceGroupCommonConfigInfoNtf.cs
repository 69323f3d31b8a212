/*
 * Notification with an int resource amount for changing the group badge and an int RequiredItemId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupCommonConfigInfoNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int DanceGroupBadgeChangeResourceAmount;
        [ProtoMember(2)]
        public int RequiredItemId;
    }
}
