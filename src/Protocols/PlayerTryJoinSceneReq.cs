using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerTryJoinSceneReq : ProtoBody
    {
    }
}
