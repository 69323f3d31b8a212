using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MomoMemberRewardRsp : ProtoBody
    {
    }
}
