using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityTotalOnlineGiftStateNtf : ProtoBody
    {
    }
}
