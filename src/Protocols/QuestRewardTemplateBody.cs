/*
 * Protobuf contract for a quest reward: an int-to-int resource map and a list of GameNormalItem
 * entries, both initialized empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class QuestRewardTemplateBody
    {
        [ProtoMember(1)]
        public Dictionary<int, int> ResourceSet = new Dictionary<int, int>();
        [ProtoMember(2)]
        public List<GameNormalItem> GameItemSet = new List<GameNormalItem>();
    }
}
