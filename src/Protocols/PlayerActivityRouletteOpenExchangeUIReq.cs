using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteOpenExchangeUIReq : ProtoBody
    {
    }
}
