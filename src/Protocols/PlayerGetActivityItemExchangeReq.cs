using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetActivityItemExchangeReq : ProtoBody
    {
    }
}
