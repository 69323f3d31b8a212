/*
 * Protobuf contract describing a quest template: id, Catalog byte, name, description, reach goals
 * and reward. QuestInfoTempalteBody reads QuestTemplateId and Catalog to pick each quest's sort
 * type.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class QuestTemplateBody
    {
        [ProtoMember(1)]
        public int QuestTemplateId;
        [ProtoMember(2)]
        public byte Catalog;
        [ProtoMember(3)]
        public string Name;
        [ProtoMember(4)]
        public string Description;
        [ProtoMember(5)]
        public List<QuestReachItemTemplateBody> ReachItemSet = new List<QuestReachItemTemplateBody>();
        [ProtoMember(6)]
        public QuestRewardTemplateBody Reward;
    }
}
