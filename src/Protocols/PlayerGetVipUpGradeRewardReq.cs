using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetVipUpGradeRewardReq : ProtoBody
    {
    }
}
