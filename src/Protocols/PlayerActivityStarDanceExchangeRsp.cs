using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceExchangeRsp : ProtoBody
    {
    }
}
