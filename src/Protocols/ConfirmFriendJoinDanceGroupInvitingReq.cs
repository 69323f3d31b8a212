using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ConfirmFriendJoinDanceGroupInvitingReq : ProtoBody
    {
    }
}
