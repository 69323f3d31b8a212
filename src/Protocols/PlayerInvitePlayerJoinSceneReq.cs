using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerInvitePlayerJoinSceneReq : ProtoBody
    {
    }
}
