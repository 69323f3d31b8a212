/*
 * Sign-in summary subtype holding one boolean IsRoleSignIn as field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupActivityBriefSignInBody : DanceGroupActivityBriefBaseBody
    {
        [ProtoMember(1)]
        public bool IsRoleSignIn;
    }
}
