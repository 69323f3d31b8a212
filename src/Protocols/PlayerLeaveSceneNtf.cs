using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerLeaveSceneNtf : ProtoBody
    {
    }
}
