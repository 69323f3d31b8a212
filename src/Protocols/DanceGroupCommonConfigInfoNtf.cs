using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupCommonConfigInfoNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int DanceGroupBadgeChangeResourceAmount;
        [ProtoMember(21)]
        public int RequiredItemId;
    }
}
