/*
 * Reward configuration for one ReachPoints threshold: a list of resource type and amount pairs,
 * and a list of item id and count pairs, both starting empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DGActivityBoomStageRewardItemConfigBody
    {
        [ProtoMember(1)]
        public int ReachPoints;
        [ProtoMember(2)]
        public List<KeyValuePair<GameResourceTypes, int>> ResourceSet = new List<KeyValuePair<GameResourceTypes, int>>();
        /// <summary>
        /// Counts here are ushort, so one entry can hold at most 65535 of an item.
        /// </summary>
        [ProtoMember(3)]
        public List<KeyValuePair<int, ushort>> GameItemSet = new List<KeyValuePair<int, ushort>>();
    }
}
