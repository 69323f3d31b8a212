using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityTotalOnlineOpenUIReq : ProtoBody
    {
    }
}
