using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SendMailRsp : ProtoBody
    {
    }
}
