/*
 * Protobuf reply holding an integer-to-integer map for each EDanceMode; the outer map starts
 * empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetMySongScoreRankListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<EDanceMode, Dictionary<int, int>> dictRankList = new Dictionary<EDanceMode, Dictionary<int, int>>();
    }
}
