using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class InviteFriendJoinDanceGroupReq : ProtoBody
    {
    }
}
