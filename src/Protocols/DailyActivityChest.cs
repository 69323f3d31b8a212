/*
 * One chest tied to an activity point count and an int status, with separate reward lists for
 * normal and VIP rewards that both start empty, so they are non-null after construction.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DailyActivityChest
    {
        [ProtoMember(1)]
        public int activityPoints;

        [ProtoMember(2)]
        public int status;

        [ProtoMember(3)]
        public List<ItemAddInfo> rewards = new List<ItemAddInfo>();

        [ProtoMember(4)]
        public List<ItemAddInfo> vipRewards = new List<ItemAddInfo>();
    }
}
