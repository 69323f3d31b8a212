using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EnterRoleDanceGroupReq : ProtoBody
    {
    }
}
