/*
 * Notification describing an invitation: the inviter's PlayerBaseInfo plus the target scene's id,
 * name, index, integer type and EDanceMode, in tags 1 to 6.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerInvitePlayerJoinSceneReqNtf : ProtoBody
    {
        [ProtoMember(1)]
        public PlayerBaseInfo inviterInfo;

        [ProtoMember(2)]
        public int targetSceneId;

        [ProtoMember(3)]
        public string targetSceneName;

        [ProtoMember(4)]
        public int targetSceneIndex;

        [ProtoMember(5)]
        public int targetSceneType;

        [ProtoMember(6)]
        public EDanceMode targetSceneMode;
    }
}
