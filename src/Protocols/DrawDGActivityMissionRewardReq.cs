/*
 * Protobuf request naming a group and a DanceGroupMissionTypes value whose mission reward is
 * drawn.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityMissionRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public DanceGroupMissionTypes MissionType;
    }
}
