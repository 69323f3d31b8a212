/*
 * Static-data row, placed in the StaticData namespace unlike its neighbours: an int id plus male,
 * female and resource reward strings, fields 1 to 4.
 */
using ProtoBuf;

namespace StaticData
{
    [ProtoContract]
    public class CompensateConf
    {
        [ProtoMember(1)]
        public int Id;

        [ProtoMember(2)]
        public string MaleRewardItem;

        [ProtoMember(3)]
        public string FemaleRewardItem;

        [ProtoMember(4)]
        public string RewardResource;
    }
}
