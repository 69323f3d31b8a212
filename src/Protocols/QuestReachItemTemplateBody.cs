using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class QuestReachItemTemplateBody
    {
        [ProtoMember(1)]
        public ushort ItemType;

        [ProtoMember(2)]
        public string Description;

        [ProtoMember(3)]
        public int ReachNum;
    }
}
