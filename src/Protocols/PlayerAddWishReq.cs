using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddWishReq : ProtoBody
    {
    }
}
