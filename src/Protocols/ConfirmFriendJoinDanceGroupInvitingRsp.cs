/*
 * Reply message whose only payload is an error code in field 1.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ConfirmFriendJoinDanceGroupInvitingRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
