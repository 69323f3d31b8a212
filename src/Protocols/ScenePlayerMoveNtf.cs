using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ScenePlayerMoveNtf : ProtoBody
    {
    }
}
