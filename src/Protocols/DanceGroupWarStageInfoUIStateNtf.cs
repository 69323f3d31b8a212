/*
 * Protobuf notification describing one war stage: its id, name, type, song settings, star bonuses,
 * rewards, occupiers and challenge records.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarStageInfoUIStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int stageId;
        [ProtoMember(2)]
        public string stageName;
        [ProtoMember(3)]
        public int stageType;
        [ProtoMember(4)]
        public int songId;
        [ProtoMember(5)]
        public int danceMode;
        /// <summary>
        /// Only tag 6 identifies this field on the wire, so renaming it leaves serialized data
        /// compatible.
        /// </summary>
        [ProtoMember(6)]
        public int difficuty;
        /// <summary>
        /// Sent as repeated key/value entries; it starts empty, so a map with no entries arrives
        /// empty rather than null.
        /// </summary>
        [ProtoMember(7)]
        public Dictionary<int, int> starBonuses = new Dictionary<int, int>();
        [ProtoMember(8)]
        public List<ItemAddInfo> rewards = new List<ItemAddInfo>();
        [ProtoMember(9)]
        public List<ChallengerInfo> occupierInfos = new List<ChallengerInfo>();
        [ProtoMember(10)]
        public List<PlayerAttrClientNtf> occupierPlayerAttrClientNtfs = new List<PlayerAttrClientNtf>();
        [ProtoMember(11)]
        public List<ChallengeRecord> challengeRecords = new List<ChallengeRecord>();
    }
}
