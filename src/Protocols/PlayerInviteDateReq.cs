using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerInviteDateReq : ProtoBody
    {
    }
}
