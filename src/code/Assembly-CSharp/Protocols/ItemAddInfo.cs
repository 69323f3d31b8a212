/*
 * A plain protobuf item triple with id, count and duration as fields 1 to 3. ICommonGameItem
 * exposes it, so RewardItem.CreateAndFill can turn such entries into resource or normal reward
 * items.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemAddInfo : ICommonGameItem
    {
        [ProtoMember(1)]
        public int itemId;
        [ProtoMember(2)]
        public int itemCount;
        [ProtoMember(3)]
        public int itemDuration;

        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public int ItemCount
        {
            get { return itemCount; }
            set { itemCount = value; }
        }

        public int ItemDuration
        {
            get { return itemDuration; }
            set { itemDuration = value; }
        }
    }
}
