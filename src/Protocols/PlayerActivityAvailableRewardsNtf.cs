/*
 * Lists the activity ids that have available rewards; the list is initialized empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityAvailableRewardsNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<int> AvailableRewardsActivityIds = new List<int>();
    }
}
