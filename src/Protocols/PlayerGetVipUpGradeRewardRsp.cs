using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetVipUpGradeRewardRsp : ProtoBody
    {
    }
}
