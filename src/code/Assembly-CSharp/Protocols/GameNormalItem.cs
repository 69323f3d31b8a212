/*
 * A protobuf item with id, quantity and duration as fields 1 to 3, which its constructor tags with
 * the Normal catalogue. The ICommonGameItem properties read and write those fields directly.
 * catalog carries no ProtoMember, so it is not serialized.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GameNormalItem : GameItemBase, ICommonGameItem
    {
        [ProtoMember(1)]
        public int itemId;
        [ProtoMember(2)]
        public int quantity;
        [ProtoMember(3)]
        public int duration;

        public GameNormalItem()
            : base(EItemCatalogues.Normal)
        {
        }

        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public int ItemCount
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public int ItemDuration
        {
            get { return duration; }
            set { duration = value; }
        }
    }
}
