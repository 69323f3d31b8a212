using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AddFriendNtf : ProtoBody
    {
        [ProtoMember(21)]
        public FriendInfo info;
    }
}
