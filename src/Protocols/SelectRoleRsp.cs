using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SelectRoleRsp : ProtoBody
    {
    }
}
