using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RemoveFriendNtf : ProtoBody
    {
    }
}
