using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EnterRoleDanceGroupRsp : ProtoBody
    {
    }
}
