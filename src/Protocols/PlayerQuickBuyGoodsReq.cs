using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerQuickBuyGoodsReq : ProtoBody
    {
    }
}
