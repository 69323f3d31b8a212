/*
 * Notification carrying the applicant's FriendInfo (field 1) and an int named call (field 2).
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class BeApplyAddFriendNtf : ProtoBody
    {
        [ProtoMember(1)]
        public FriendInfo applyInfo;
        [ProtoMember(2)]
        public int call;
    }
}
