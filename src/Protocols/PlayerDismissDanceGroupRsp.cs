using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerDismissDanceGroupRsp : ProtoBody
    {
    }
}
