using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SaveClothesGroupReq : ProtoBody
    {
    }
}
