/*
 * Protobuf message body giving a search condition and the string value to match.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SearchFriendReq : ProtoBody
    {
        [ProtoMember(1)]
        public ESearchFriendCondition condition;

        [ProtoMember(2)]
        public string value;
    }
}
