using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceOpenExchangeUIReq : ProtoBody
    {
    }
}
