using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CloseDancePositionNtf : ProtoBody
    {
    }
}
