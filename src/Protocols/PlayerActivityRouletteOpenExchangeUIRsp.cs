using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteOpenExchangeUIRsp : ProtoBody
    {
    }
}
