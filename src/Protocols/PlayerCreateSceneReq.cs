using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCreateSceneReq : ProtoBody
    {
    }
}
