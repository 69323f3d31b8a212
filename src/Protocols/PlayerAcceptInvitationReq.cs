using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAcceptInvitationReq : ProtoBody
    {
    }
}
