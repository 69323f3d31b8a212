using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CreateAccountRsp : ProtoBody
    {
    }
}
