using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetClothesGroupRsp : ProtoBody
    {
    }
}
