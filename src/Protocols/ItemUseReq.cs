using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemUseReq : ProtoBody
    {
    }
}
