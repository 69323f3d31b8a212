using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishRsp : ProtoBody
    {
    }
}
