/*
 * Three int fields, id, index and count, serialized under protobuf tags 1 to 3.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class BuyGoodsItem
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int index;
        [ProtoMember(3)]
        public int count;
    }
}
