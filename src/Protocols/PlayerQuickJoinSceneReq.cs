using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerQuickJoinSceneReq : ProtoBody
    {
    }
}
