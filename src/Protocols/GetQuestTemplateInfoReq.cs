/*
 * Protobuf request listing quest template ids; the list starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetQuestTemplateInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public List<int> TemplateIdSet = new List<int>();
    }
}
