/*
 * Protobuf message body carrying a quest id as field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AcceptQuestReq : ProtoBody
    {
        [ProtoMember(1)]
        public long QuestId;
    }
}
