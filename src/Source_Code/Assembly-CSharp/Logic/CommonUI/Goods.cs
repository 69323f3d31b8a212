/*
 * Four readonly ints serialized by protobuf-net as fields 1–4. QuickGoods and SevenDayCrazyGoods
 * serialize as subtypes nested under tags 50 and 60.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    [ProtoInclude(50, typeof(QuickGoods))]
    [ProtoInclude(60, typeof(SevenDayCrazyGoods))]
    public class Goods
    {
        [ProtoMember(1)]
        public readonly int Id;

        [ProtoMember(2)]
        public readonly int ItemId;

        [ProtoMember(3)]
        public readonly int PayType;

        [ProtoMember(4)]
        public readonly int Price;
    }
}
