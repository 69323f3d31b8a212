using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityClaimRewardReq : ProtoBody
    {
    }
}
