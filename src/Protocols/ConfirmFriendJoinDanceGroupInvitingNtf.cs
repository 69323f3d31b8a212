using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ConfirmFriendJoinDanceGroupInvitingNtf : ProtoBody
    {
    }
}
