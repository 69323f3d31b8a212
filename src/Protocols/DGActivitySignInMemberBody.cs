/*
 * Wraps one DGMemberInfo with a boolean IsSignedIn, as fields 1 and 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DGActivitySignInMemberBody
    {
        [ProtoMember(1)]
        public DGMemberInfo MemberInfo;
        [ProtoMember(2)]
        public bool IsSignedIn;
    }
}
