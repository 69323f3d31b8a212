using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SaveClothesGroupRsp : ProtoBody
    {
    }
}
