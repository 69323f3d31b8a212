/*
 * Accepts an invitation that is identified only by its int activityId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAcceptInvitationReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;
    }
}
