using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemUseRsp : ProtoBody
    {
    }
}
