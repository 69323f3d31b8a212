using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteStateNtf : ProtoBody
    {
    }
}
