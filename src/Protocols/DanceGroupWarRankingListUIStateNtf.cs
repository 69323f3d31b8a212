/*
 * Protobuf notification holding a group ranking list and challenge records; both lists start
 * empty, so an absent list arrives empty, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarRankingListUIStateNtf : ProtoBody
    {
        /// <summary>
        /// Protobuf-net skips an empty list on the wire, so a receiver cannot tell an empty list
        /// from an unset one.
        /// </summary>
        [ProtoMember(1)]
        public List<DanceGroupWarGroupRankingInfo> groupRankingList = new List<DanceGroupWarGroupRankingInfo>();
        [ProtoMember(2)]
        public List<ChallengeRecord> challengeRecords = new List<ChallengeRecord>();
    }
}
