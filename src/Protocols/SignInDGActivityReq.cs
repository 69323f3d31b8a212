using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SignInDGActivityReq : ProtoBody
    {
    }
}
