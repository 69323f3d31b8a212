/*
 * Couple feature configuration: a player level requirement, item ids for applying, adding
 * blessings, breaking up, changing the oath and creating a wedding scene, cost item id and count
 * pairs for three firework tiers, and four trailing ints for big and small hair and suit.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CoupleSetting
    {
        [ProtoMember(1)]
        public int coupleForPlayerLevel;
        [ProtoMember(2)]
        public int applyCoupleItemId;
        [ProtoMember(3)]
        public int addBlessItemId;
        [ProtoMember(4)]
        public int breakUpMarryItemId;
        /// <summary>
        /// Only the oath change and the three firework tiers pair an item id with a count; the
        /// other item ids have no count field.
        /// </summary>
        [ProtoMember(5)]
        public int changeOathItemId;
        [ProtoMember(6)]
        public int changeOathItemCount;
        [ProtoMember(7)]
        public int createWeddingSceneItemId;
        [ProtoMember(8)]
        public int freeFireworkCostItemId;
        [ProtoMember(9)]
        public int freeFireworkCostItemCount;
        [ProtoMember(10)]
        public int normalFireworkCostItemId;
        [ProtoMember(11)]
        public int normalFireworkCostItemCount;
        [ProtoMember(12)]
        public int advanceFireworkCostItemId;
        [ProtoMember(13)]
        public int advanceFireworkCostItemCount;
        [ProtoMember(14)]
        public int bigHair;
        [ProtoMember(15)]
        public int bigSuit;
        [ProtoMember(16)]
        public int smallHair;
        [ProtoMember(17)]
        public int smalSuit;
    }
}
