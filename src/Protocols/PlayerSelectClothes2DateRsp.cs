using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSelectClothes2DateRsp : ProtoBody
    {
    }
}
