using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class OpenDancePositionNtf : ProtoBody
    {
    }
}
