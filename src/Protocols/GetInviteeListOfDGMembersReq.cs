using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetInviteeListOfDGMembersReq : ProtoBody
    {
    }
}
