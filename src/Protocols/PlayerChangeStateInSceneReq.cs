using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStateInSceneReq : ProtoBody
    {
    }
}
