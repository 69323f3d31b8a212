using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetInviteeListOfFriendsRsp : ProtoBody
    {
    }
}
