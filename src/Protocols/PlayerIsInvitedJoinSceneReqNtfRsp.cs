using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerIsInvitedJoinSceneReqNtfRsp : ProtoBody
    {
    }
}
