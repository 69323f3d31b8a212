/*
 * Pairs one int item template id with an int group resource amount.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupDonateResourceExchangeItemBody
    {
        [ProtoMember(1)]
        public int ItemTemplateId;
        [ProtoMember(2)]
        public int ExchangeGroupResourceAmount;
    }
}
