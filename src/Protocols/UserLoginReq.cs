using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class UserLoginReq : ProtoBody
    {
    }
}
