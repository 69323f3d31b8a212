/*
 * Protobuf message body carrying only the long QuestId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ReadQuestReq : ProtoBody
    {
        [ProtoMember(1)]
        public long QuestId;
    }
}
