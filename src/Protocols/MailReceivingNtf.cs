/*
 * Wraps a single MailBriefBody as field 1 of the notification.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MailReceivingNtf : ProtoBody
    {
        [ProtoMember(1)]
        public MailBriefBody briefBody;
    }
}
