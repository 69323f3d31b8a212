using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerJoinSceneRsp : ProtoBody
    {
    }
}
