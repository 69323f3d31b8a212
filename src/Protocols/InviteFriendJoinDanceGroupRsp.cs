using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class InviteFriendJoinDanceGroupRsp : ProtoBody
    {
    }
}
