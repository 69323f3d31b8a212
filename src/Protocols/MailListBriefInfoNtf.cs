using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MailListBriefInfoNtf : ProtoBody
    {
    }
}
