using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAgreeInvitedJoinSceneFailRsp : ProtoBody
    {
    }
}
