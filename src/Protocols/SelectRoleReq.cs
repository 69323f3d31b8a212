using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SelectRoleReq : ProtoBody
    {
    }
}
