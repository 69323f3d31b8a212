/*
 * Reply with a sign-in flag and records; the list is initialized empty, so readers get an empty
 * list rather than null when no records arrive.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetSignInStateRsp : ProtoBody
    {
        [ProtoMember(1)]
        public bool alreadySignIn;

        [ProtoMember(2)]
        public List<SignInRecord> listSignInRecord = new List<SignInRecord>();
    }
}
