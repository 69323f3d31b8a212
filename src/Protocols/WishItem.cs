/*
 * One wish: wish id, item id, count, duration, wish stars and needed wish stars, and start and
 * completion times as longs.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class WishItem
    {
        [ProtoMember(1)]
        public int wishId;

        [ProtoMember(2)]
        public int itemId;

        [ProtoMember(3)]
        public int count;

        [ProtoMember(4)]
        public int duration;

        [ProtoMember(5)]
        public int wishStar;

        [ProtoMember(6)]
        public int needWishStar;

        [ProtoMember(7)]
        public long startTime;

        [ProtoMember(8)]
        public long completeTime;
    }
}
