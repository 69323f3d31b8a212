using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStateInSceneNtf : ProtoBody
    {
    }
}
