using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RemoveFriendFailRsp : ProtoBody
    {
    }
}
