/*
 * Intro configuration subtype listing donate-resource exchange entries, each an item template id
 * with a group resource amount, in a list that starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupActivityConfigIntroBody : DanceGroupActivityConfigBaseBody
    {
        [ProtoMember(1)]
        public List<DanceGroupDonateResourceExchangeItemBody> DonateResourceExchangeItemSet = new List<DanceGroupDonateResourceExchangeItemBody>();
    }
}
