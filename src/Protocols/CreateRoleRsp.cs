using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CreateRoleRsp : ProtoBody
    {
    }
}
