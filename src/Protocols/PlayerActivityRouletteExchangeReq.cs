using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteExchangeReq : ProtoBody
    {
    }
}
