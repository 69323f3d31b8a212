using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CoupleDateActivityStatusNtf : ProtoBody
    {
    }
}
