using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishItemRsp : ProtoBody
    {
    }
}
