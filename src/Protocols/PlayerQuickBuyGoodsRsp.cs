using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerQuickBuyGoodsRsp : ProtoBody
    {
    }
}
