using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RefuseApplyFriendNtf : ProtoBody
    {
        [ProtoMember(21)]
        public string targetName;
    }
}
