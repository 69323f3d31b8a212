/*
 * Sign-in request carrying only the month, as an int.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SignInReq : ProtoBody
    {
        [ProtoMember(1)]
        public int month;
    }
}
