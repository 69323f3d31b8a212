using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityTotalRechargeStateNtf : ProtoBody
    {
    }
}
