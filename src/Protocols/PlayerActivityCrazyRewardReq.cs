using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCrazyRewardReq : ProtoBody
    {
    }
}
