using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAcceptInvitationRsp : ProtoBody
    {
    }
}
