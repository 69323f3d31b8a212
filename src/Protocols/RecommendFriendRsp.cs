using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RecommendFriendRsp : ProtoBody
    {
    }
}
