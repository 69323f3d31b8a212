using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SignInRsp : ProtoBody
    {
    }
}
