using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetFriendListRsp : ProtoBody
    {
    }
}
