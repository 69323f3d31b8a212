/*
 * Reply carrying a list of quest info bodies; empty rather than null when none are sent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SyncQuestInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<QuestInfoBody> QuestInfoSet = new List<QuestInfoBody>();
    }
}
