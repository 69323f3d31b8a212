using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCreateSceneRsp : ProtoBody
    {
    }
}
