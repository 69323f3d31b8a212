using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ApplyAddFriendReq : ProtoBody
    {
    }
}
