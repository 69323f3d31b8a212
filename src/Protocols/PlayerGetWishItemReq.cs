using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishItemReq : ProtoBody
    {
    }
}
