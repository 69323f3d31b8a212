using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class BeApplyAddFriendNtf : ProtoBody
    {
        [ProtoMember(21)]
        public FriendInfo applyInfo;
        [ProtoMember(22)]
        public int call;
    }
}
