using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ApplyAddFriendFailRsp : ProtoBody
    {
    }
}
