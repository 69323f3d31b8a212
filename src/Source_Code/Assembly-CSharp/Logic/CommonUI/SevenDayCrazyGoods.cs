/*
 * Protobuf goods entry that adds fields 1 and 2 to Goods.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SevenDayCrazyGoods : Goods
    {
        [ProtoMember(1)]
        public readonly int TimeOrCount;

        [ProtoMember(2)]
        public readonly int PriceDiscount;
    }
}
