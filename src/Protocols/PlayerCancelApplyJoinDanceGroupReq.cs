using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCancelApplyJoinDanceGroupReq : ProtoBody
    {
    }
}
