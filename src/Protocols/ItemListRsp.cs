using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemListRsp : ProtoBody
    {
    }
}
