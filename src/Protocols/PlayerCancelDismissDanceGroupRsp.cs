using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCancelDismissDanceGroupRsp : ProtoBody
    {
    }
}
