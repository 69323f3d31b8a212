using ProtoBuf;

namespace StaticData
{
    /// A quest row: its catalog (QuestCatalogues), one target (ReachType reached ReachNum times; the kinds: 1 the role's
    /// level, 2 matches danced, 3 mode tutorials begun) and one reward item.
    [ProtoContract]
    public class QuestStaticData
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly int Catalog;
        [ProtoMember(3)]
        public readonly string Name;
        [ProtoMember(4)]
        public readonly string Description;
        [ProtoMember(5)]
        public readonly int ReachType;
        [ProtoMember(6)]
        public readonly int ReachNum;
        [ProtoMember(7)]
        public readonly int RewardItemId;
        [ProtoMember(8)]
        public readonly int RewardCount;
    }
}
