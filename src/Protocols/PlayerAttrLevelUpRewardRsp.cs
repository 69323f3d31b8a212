using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAttrLevelUpRewardRsp : ProtoBody
    {
    }
}
