using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CreateRoleReq : ProtoBody
    {
    }
}
