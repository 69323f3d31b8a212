using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ConfirmFriendJoinDanceGroupInvitingRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
    }
}
