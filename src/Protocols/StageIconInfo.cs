/*
 * Stage icon data: id, name, star count and challenge state, plus separate player info for the
 * occupier and the challenger; either stays null when it is not sent.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class StageIconInfo
    {
        [ProtoMember(1)]
        public int stageId;
        [ProtoMember(2)]
        public string stageName;
        [ProtoMember(3)]
        public int stars;
        [ProtoMember(4)]
        public ChallengeState challengeState;
        [ProtoMember(5)]
        public StageIconPlayerInfo occupierIconInfo;
        [ProtoMember(6)]
        public StageIconPlayerInfo challengerIconInfo;
    }
}
