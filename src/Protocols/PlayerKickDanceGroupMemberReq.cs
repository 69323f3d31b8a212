using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerKickDanceGroupMemberReq : ProtoBody
    {
    }
}
