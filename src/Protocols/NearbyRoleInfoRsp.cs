using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class NearbyRoleInfoRsp : ProtoBody
    {
    }
}
