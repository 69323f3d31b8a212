using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MailReceivingNtf : ProtoBody
    {
    }
}
