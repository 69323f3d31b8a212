/*
 * Flags whether first charge is available and carries a FirstChargeRewardConf reward.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityFirstChargeStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public bool canFirstCharge;

        [ProtoMember(2)]
        public StaticData.FirstChargeRewardConf reward;
    }
}
