/*
 * Status sync reply with the same quest-info list shape as SyncQuestInfoRsp.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SyncQuestStatusRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<QuestInfoBody> QuestInfoSet = new List<QuestInfoBody>();
    }
}
