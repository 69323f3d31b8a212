using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetActivityDiscountBuyReq : ProtoBody
    {
    }
}
