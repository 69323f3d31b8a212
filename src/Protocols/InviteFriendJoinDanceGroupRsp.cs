using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class InviteFriendJoinDanceGroupRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
    }
}
