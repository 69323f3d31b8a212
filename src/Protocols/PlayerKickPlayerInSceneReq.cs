/*
 * Protobuf message body carrying only the id of the player to kick.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerKickPlayerInSceneReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong kickedPlayerId;
    }
}
