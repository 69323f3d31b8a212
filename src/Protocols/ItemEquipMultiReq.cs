using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemEquipMultiReq : ProtoBody
    {
    }
}
