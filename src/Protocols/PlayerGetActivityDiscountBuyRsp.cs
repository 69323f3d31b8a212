using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetActivityDiscountBuyRsp : ProtoBody
    {
    }
}
