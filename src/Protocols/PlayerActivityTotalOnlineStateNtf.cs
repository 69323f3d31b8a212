using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityTotalOnlineStateNtf : ProtoBody
    {
    }
}
