using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeClothesGroupNameReq : ProtoBody
    {
    }
}
