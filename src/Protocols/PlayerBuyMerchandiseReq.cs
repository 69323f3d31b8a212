using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBuyMerchandiseReq : ProtoBody
    {
    }
}
