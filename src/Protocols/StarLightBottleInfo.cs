/*
 * Describes one star-light bottle: its item name, capacity and gravitation, its price with an
 * integer price type, a dance-group flag, and current and maximum bottle counts.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class StarLightBottleInfo
    {
        [ProtoMember(1)]
        public string itemName;

        [ProtoMember(2)]
        public int capacity;

        [ProtoMember(3)]
        public int gravitation;

        [ProtoMember(4)]
        public int price;

        [ProtoMember(5)]
        public int priceType;

        [ProtoMember(6)]
        public bool isDanceGroup;

        [ProtoMember(7)]
        public int curbottleCount;

        [ProtoMember(8)]
        public int maxBottleCount;
    }
}
