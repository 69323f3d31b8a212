using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAttrLevelUpRewardCloseUIReq : ProtoBody
    {
    }
}
