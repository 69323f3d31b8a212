using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeDancePositionNtf : ProtoBody
    {
    }
}
