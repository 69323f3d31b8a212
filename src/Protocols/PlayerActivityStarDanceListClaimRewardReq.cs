using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceListClaimRewardReq : ProtoBody
    {
    }
}
