using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerJoinSceneReq : ProtoBody
    {
    }
}
