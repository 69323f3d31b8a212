/*
 * Response mapping integers to integers; the map starts out empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetActivityDiscountBuyRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<int, int> discountBuyMap = new Dictionary<int, int>();
    }
}
