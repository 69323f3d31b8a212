using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerRemoveWishReq : ProtoBody
    {
    }
}
