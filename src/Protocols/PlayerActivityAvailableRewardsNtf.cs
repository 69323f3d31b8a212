using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityAvailableRewardsNtf : ProtoBody
    {
    }
}
