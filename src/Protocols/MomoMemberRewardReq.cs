using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MomoMemberRewardReq : ProtoBody
    {
    }
}
