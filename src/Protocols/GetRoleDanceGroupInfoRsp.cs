using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRoleDanceGroupInfoRsp : ProtoBody
    {
    }
}
