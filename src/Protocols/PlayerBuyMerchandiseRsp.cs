/*
 * Response with an ErrorID and a PlayerBuyMerchandiseReq nested as tag 2.
 */
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBuyMerchandiseRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
        [ProtoMember(2)]
        public PlayerBuyMerchandiseReq req;
    }
}
