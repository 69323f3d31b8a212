using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeClothesGroupNameRsp : ProtoBody
    {
    }
}
