using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityDayRechargeStateNtf : ProtoBody
    {
    }
}
