/*
 * Response with a target id and a WishStarRecord list that starts out empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishStarRecordRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetId;

        [ProtoMember(2)]
        public List<WishStarRecord> wishStarRecordList = new List<WishStarRecord>();
    }
}
