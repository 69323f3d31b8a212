/*
 * Response with an integer currencyExchangeCount and an integer-to-integer goodsExchangeMap that
 * starts out empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetActivityItemExchangeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public int currencyExchangeCount;

        [ProtoMember(2)]
        public Dictionary<int, int> goodsExchangeMap = new Dictionary<int, int>();
    }
}
