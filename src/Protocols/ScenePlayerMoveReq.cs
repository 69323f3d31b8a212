using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ScenePlayerMoveReq : ProtoBody
    {
    }
}
