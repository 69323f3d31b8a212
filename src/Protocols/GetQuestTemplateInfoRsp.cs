/*
 * Protobuf reply listing QuestTemplateBody entries, empty rather than null when none arrive.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetQuestTemplateInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<QuestTemplateBody> TemplateSet = new List<QuestTemplateBody>();
    }
}
