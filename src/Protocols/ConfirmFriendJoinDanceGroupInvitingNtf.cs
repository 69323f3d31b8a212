/*
 * Notification describing a dance group invitation: the inviter's ulong id and name, then the
 * group's uint id, name, badge index and level, as fields 1 to 6.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ConfirmFriendJoinDanceGroupInvitingNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong InviterId;
        [ProtoMember(2)]
        public string InviterName;
        [ProtoMember(3)]
        public uint GroupId;
        [ProtoMember(4)]
        public string GroupName;
        [ProtoMember(5)]
        public int BadgeIndex;
        [ProtoMember(6)]
        public int GroupLevel;
    }
}
