using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SignInReq : ProtoBody
    {
    }
}
