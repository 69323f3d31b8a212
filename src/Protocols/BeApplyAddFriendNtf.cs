using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class BeApplyAddFriendNtf : ProtoBody
    {
    }
}
