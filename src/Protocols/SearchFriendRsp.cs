using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SearchFriendRsp : ProtoBody
    {
    }
}
