using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAttrLevelUpRewardReq : ProtoBody
    {
    }
}
