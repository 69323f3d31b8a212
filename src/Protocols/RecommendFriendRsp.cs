/*
 * Protobuf message body holding a FriendInfo list, which stays null unless it is set.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RecommendFriendRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<FriendInfo> friends;
    }
}
