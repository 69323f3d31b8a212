using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityItemExchangeRsp : ProtoBody
    {
    }
}
