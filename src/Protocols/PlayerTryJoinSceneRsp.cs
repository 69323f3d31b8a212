using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerTryJoinSceneRsp : ProtoBody
    {
    }
}
