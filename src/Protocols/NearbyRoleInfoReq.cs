using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class NearbyRoleInfoReq : ProtoBody
    {
    }
}
