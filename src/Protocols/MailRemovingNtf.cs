/*
 * Lists the long mail ids to remove, matching the type of MailBriefBody.mailItemId.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MailRemovingNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<long> removingMailItemIds = new List<long>();
    }
}
