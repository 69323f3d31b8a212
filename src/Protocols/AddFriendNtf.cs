/*
 * Notification message that wraps one FriendInfo record as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AddFriendNtf : ProtoBody
    {
        [ProtoMember(1)]
        public FriendInfo info;
    }
}
