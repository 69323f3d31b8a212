using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SignInDGActivityRsp : ProtoBody
    {
    }
}
