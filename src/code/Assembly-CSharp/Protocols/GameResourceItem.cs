/*
 * A protobuf resource entry with its type and amount as fields 1 and 2, tagged Resource. Through
 * ICommonGameItem, ItemId casts the type to and from int. ItemDuration always reads 0 and ignores
 * writes, as a resource has no duration field.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GameResourceItem : GameItemBase, ICommonGameItem
    {
        [ProtoMember(1)]
        public GameResourceTypes type;
        [ProtoMember(2)]
        public int amount;

        public GameResourceItem()
            : base(EItemCatalogues.Resource)
        {
        }

        public int ItemId
        {
            get { return (int)type; }
            set { type = (GameResourceTypes)value; }
        }

        public int ItemCount
        {
            get { return amount; }
            set { amount = value; }
        }

        public int ItemDuration
        {
            get { return 0; }
            set { }
        }
    }
}
