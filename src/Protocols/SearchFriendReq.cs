using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SearchFriendReq : ProtoBody
    {
    }
}
