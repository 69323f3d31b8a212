using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerInvitePlayerJoinSceneReqNtf : ProtoBody
    {
    }
}
