using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerRemoveWishRsp : ProtoBody
    {
    }
}
