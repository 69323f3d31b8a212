/*
 * Request naming the invitee's player id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerInvitePlayerJoinSceneReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong inviteePlayerId;
    }
}
