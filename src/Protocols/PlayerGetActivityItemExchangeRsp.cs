using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetActivityItemExchangeRsp : ProtoBody
    {
    }
}
