/*
 * Pushes mailbox counts, with unread as field 1 and total as field 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MailListBriefInfoNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int UnReadCount;
        [ProtoMember(2)]
        public int TotalCount;
    }
}
