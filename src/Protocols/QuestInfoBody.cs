/*
 * Protobuf contract for a quest's state: its id, template id, status byte, read flag and a list of
 * reach-item progress entries, initialized empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class QuestInfoBody
    {
        [ProtoMember(1)]
        public long Id;
        [ProtoMember(2)]
        public int TemplateId;
        [ProtoMember(3)]
        public byte Status;
        [ProtoMember(4)]
        public bool IsRead;
        [ProtoMember(5)]
        public List<QuestReachItemInfoBody> ReachItemSet = new List<QuestReachItemInfoBody>();
    }
}
