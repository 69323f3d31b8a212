/*
 * Protobuf message body carrying only the target's name string.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RefuseApplyFriendNtf : ProtoBody
    {
        [ProtoMember(1)]
        public string targetName;
    }
}
