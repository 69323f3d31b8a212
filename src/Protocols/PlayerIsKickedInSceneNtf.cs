using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerIsKickedInSceneNtf : ProtoBody
    {
    }
}
