using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemAddNtf : ProtoBody
    {
    }
}
