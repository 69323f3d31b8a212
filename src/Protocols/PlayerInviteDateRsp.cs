using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerInviteDateRsp : ProtoBody
    {
    }
}
