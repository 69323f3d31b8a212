/*
 * Protobuf contract for one reach goal: item type, required ReachNum and a description string.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class QuestReachItemTemplateBody
    {
        [ProtoMember(1)]
        public ushort ItemType;
        [ProtoMember(2)]
        public int ReachNum;
        [ProtoMember(3)]
        public string Description;
    }
}
