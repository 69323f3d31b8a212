using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceStateNtf : ProtoBody
    {
    }
}
