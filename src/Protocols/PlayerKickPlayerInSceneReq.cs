using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerKickPlayerInSceneReq : ProtoBody
    {
    }
}
