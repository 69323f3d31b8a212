using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerJoinSceneNtf : ProtoBody
    {
    }
}
