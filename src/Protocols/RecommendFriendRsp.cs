using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RecommendFriendRsp : ProtoBody
    {
        [ProtoMember(21)]
        public List<FriendInfo> friends;
    }
}
