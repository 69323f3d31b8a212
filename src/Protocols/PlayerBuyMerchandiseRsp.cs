using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBuyMerchandiseRsp : ProtoBody
    {
    }
}
