using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class QuestRewardTemplateBody
    {
        [ProtoMember(1)]
        public List<GameNormalItem> GameItemSet = new List<GameNormalItem>();

        [ProtoMember(2)]
        public Dictionary<int, int> ResourceSet = new Dictionary<int, int>();
    }
}
