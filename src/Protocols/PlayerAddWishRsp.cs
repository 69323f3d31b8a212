using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddWishRsp : ProtoBody
    {
    }
}
