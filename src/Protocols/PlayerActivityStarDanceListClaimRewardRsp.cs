using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceListClaimRewardRsp : ProtoBody
    {
    }
}
