using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetInviteeListOfFriendsReq : ProtoBody
    {
    }
}
