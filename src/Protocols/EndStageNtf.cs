/*
 * Protobuf notification ending a stage: its eStageKind plus per-player and per-team result lists,
 * each starting empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EndStageNtf : ProtoBody
    {
        [ProtoMember(1)]
        public eStageKind stageKind;
        [ProtoMember(2)]
        public List<EndStagePlayerInfo> listPlayer = new List<EndStagePlayerInfo>();
        [ProtoMember(3)]
        public List<EndStageTeamInfo> listTeam = new List<EndStageTeamInfo>();
    }
}
