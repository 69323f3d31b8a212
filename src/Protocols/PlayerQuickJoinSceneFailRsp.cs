using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerQuickJoinSceneFailRsp : ProtoBody
    {
    }
}
