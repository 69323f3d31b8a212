using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RefuseApplyFriendNtf : ProtoBody
    {
    }
}
