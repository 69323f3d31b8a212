using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ConfirmFriendJoinDanceGroupInvitingNtf : ProtoBody
    {
        [ProtoMember(21)]
        public ulong InviterId;
        [ProtoMember(22)]
        public string InviterName;
        [ProtoMember(23)]
        public uint GroupId;
        [ProtoMember(24)]
        public string GroupName;
        [ProtoMember(25)]
        public int BadgeIndex;
        [ProtoMember(26)]
        public int GroupLevel;
    }
}
