using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityShoppingStreetStateNtf : ProtoBody
    {
    }
}
