using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MailRemovingNtf : ProtoBody
    {
    }
}
