using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerKickDanceGroupMemberRsp : ProtoBody
    {
    }
}
