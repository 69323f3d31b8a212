/*
 * Protobuf reply listing FriendInfo entries; the list arrives null when none are sent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetFriendListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<FriendInfo> friendList;
    }
}
