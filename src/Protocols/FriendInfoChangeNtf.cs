using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FriendInfoChangeNtf : ProtoBody
    {
    }
}
