using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceExchangeReq : ProtoBody
    {
    }
}
