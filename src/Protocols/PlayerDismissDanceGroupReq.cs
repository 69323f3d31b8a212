using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerDismissDanceGroupReq : ProtoBody
    {
    }
}
