using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetInviteeListOfDGMembersRsp : ProtoBody
    {
    }
}
