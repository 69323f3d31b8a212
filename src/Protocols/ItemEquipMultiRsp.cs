using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemEquipMultiRsp : ProtoBody
    {
    }
}
