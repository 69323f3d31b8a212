/*
 * Record holding a player's base info, an item id, a wish star count and a flag for whether the
 * wish was got.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class WishStarRecord
    {
        [ProtoMember(1)]
        public PlayerBaseInfo playerInfo;

        [ProtoMember(2)]
        public int itemId;

        [ProtoMember(3)]
        public int wishStar;

        [ProtoMember(4)]
        public bool isGetWish;
    }
}
