using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStateInSceneFailRsp : ProtoBody
    {
    }
}
