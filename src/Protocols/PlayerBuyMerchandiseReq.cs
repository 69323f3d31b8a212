/*
 * Request listing BuyGoodsItem entries; the list starts out empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBuyMerchandiseReq : ProtoBody
    {
        [ProtoMember(1)]
        public List<BuyGoodsItem> items = new List<BuyGoodsItem>();
    }
}
