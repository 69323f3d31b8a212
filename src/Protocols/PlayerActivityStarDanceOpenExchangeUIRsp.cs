using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceOpenExchangeUIRsp : ProtoBody
    {
    }
}
