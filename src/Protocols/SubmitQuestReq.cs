/*
 * Request listing quest ids as longs; the list starts empty, never null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SubmitQuestReq : ProtoBody
    {
        [ProtoMember(1)]
        public List<long> QuestIdSet = new List<long>();
    }
}
