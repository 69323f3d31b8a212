using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FriendInfoChangeNtf : ProtoBody
    {
        [ProtoMember(21)]
        public FriendInfo info;
    }
}
