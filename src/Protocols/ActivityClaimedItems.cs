/*
 * Maps an int key to a list of claimed-item entries; the initializer keeps the map non-null even
 * when no entries arrive.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ActivityClaimedItems
    {
        [ProtoMember(1)]
        public Dictionary<int, List<ActivityClaimedItem>> claimedItems = new Dictionary<int, List<ActivityClaimedItem>>();
    }
}
