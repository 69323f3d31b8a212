/*
 * Protobuf message body wrapping a single DGMemberInfo entry.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RoleMemberChangedNtf : ProtoBody
    {
        [ProtoMember(1)]
        public DGMemberInfo MemberInfo;
    }
}
