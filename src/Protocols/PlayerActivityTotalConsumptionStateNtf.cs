using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityTotalConsumptionStateNtf : ProtoBody
    {
    }
}
