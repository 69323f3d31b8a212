/*
 * Protobuf reply listing blacklisted FriendInfo entries; the list arrives null when none are sent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetBlackListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<FriendInfo> blackList;
    }
}
