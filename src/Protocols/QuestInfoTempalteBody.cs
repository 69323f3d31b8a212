using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class QuestInfoTempalteBody
    {
        [ProtoMember(1)]
        public QuestTemplateBody TemplateBody;
        [ProtoMember(2)]
        public QuestInfoBody InfoBody;
        [ProtoMember(3)]
        public EQuestSortType SortType;
    }
}
