using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FireworksNtf : ProtoBody
    {
    }
}
