using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class UserLoginRsp : ProtoBody
    {
    }
}
