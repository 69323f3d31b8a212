/*
 * Progress on one DanceGroupMissionTypes value: current and required int counts plus a boolean
 * HasDrawn, fields 1 to 4.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DGActivityMissionBody
    {
        [ProtoMember(1)]
        public DanceGroupMissionTypes MissionType;
        [ProtoMember(2)]
        public int CurrentCount;
        [ProtoMember(3)]
        public int RequiredCount;
        [ProtoMember(4)]
        public bool HasDrawn;
    }
}
