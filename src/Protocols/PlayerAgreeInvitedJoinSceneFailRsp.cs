/*
 * Failure response with an error code and the inviting player's id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAgreeInvitedJoinSceneFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public ulong inviterPlayerId;
    }
}
