/*
 * Protobuf message body carrying only the long QuestId to reset.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ResetQuestReq : ProtoBody
    {
        [ProtoMember(1)]
        public long QuestId;
    }
}
