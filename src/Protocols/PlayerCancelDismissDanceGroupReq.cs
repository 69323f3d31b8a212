using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCancelDismissDanceGroupReq : ProtoBody
    {
    }
}
