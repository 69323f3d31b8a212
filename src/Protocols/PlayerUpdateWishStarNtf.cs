using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerUpdateWishStarNtf : ProtoBody
    {
    }
}
