using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AddFriendNtf : ProtoBody
    {
    }
}
