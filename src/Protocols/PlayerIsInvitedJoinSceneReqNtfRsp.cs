/*
 * Protobuf message body with an agreed flag plus the inviter's player id and a scene id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerIsInvitedJoinSceneReqNtfRsp : ProtoBody
    {
        [ProtoMember(1)]
        public bool agreed;

        [ProtoMember(2)]
        public ulong inviterPlayerId;

        [ProtoMember(3)]
        public int sceneId;
    }
}
