using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSelectClothes2DateReq : ProtoBody
    {
    }
}
