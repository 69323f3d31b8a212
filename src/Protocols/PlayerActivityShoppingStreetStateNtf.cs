/*
 * Reports activity and target ids, a ShoppingStreetStatus claim state, and the total shopping time
 * as a double in milliseconds.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityShoppingStreetStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public int targetId;

        [ProtoMember(3)]
        public ShoppingStreetStatus claimStatus;

        [ProtoMember(4)]
        public double totalShoppingTimeMs;
    }
}
