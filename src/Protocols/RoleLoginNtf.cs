using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RoleLoginNtf : ProtoBody
    {
    }
}
