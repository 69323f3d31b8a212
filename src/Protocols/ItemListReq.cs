using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemListReq : ProtoBody
    {
    }
}
