using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityClaimRewardRsp : ProtoBody
    {
    }
}
