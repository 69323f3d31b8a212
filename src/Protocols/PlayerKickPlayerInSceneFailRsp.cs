using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerKickPlayerInSceneFailRsp : ProtoBody
    {
    }
}
