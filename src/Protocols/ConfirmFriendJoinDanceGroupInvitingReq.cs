/*
 * Request answering an invitation: the inviter's ulong id, the uint group id being joined, and a
 * boolean Accepted flag.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ConfirmFriendJoinDanceGroupInvitingReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong InviterId;
        [ProtoMember(2)]
        public uint JoiningDanceGroupId;
        [ProtoMember(3)]
        public bool Accepted;
    }
}
