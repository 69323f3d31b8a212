using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RoleMemberChangedNtf : ProtoBody
    {
    }
}
