using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerJoinSceneReqFailRsp : ProtoBody
    {
    }
}
