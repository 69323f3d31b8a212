/*
 * Protobuf message body holding a FriendInfo list, null unless it is set.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SearchFriendRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<FriendInfo> friends;
    }
}
