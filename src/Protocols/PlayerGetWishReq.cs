using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishReq : ProtoBody
    {
    }
}
