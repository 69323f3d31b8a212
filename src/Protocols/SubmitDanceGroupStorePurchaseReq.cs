/*
 * Store purchase request: dance group id, item template id, a short quantity, and the final price
 * as a resource type paired with an amount.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SubmitDanceGroupStorePurchaseReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public int GameItemTemplateId;
        [ProtoMember(3)]
        public short FixedQuantity;
        [ProtoMember(4)]
        public KeyValuePair<GameResourceTypes, int> FinalTotalPrice;
    }
}
