using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemUpdateNtf : ProtoBody
    {
    }
}
