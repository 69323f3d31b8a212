using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCancelApplyJoinDanceGroupRsp : ProtoBody
    {
    }
}
