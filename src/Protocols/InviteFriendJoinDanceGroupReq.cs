using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class InviteFriendJoinDanceGroupReq : ProtoBody
    {
        [ProtoMember(21)]
        public uint GroupId;
        [ProtoMember(22)]
        public ulong InviteeId;
    }
}
