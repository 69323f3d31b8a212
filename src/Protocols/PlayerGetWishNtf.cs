using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishNtf : ProtoBody
    {
    }
}
