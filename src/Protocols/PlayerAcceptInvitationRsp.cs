/*
 * Returns the outcome of the invitation as a single ErrorID code.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAcceptInvitationRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID code;
    }
}
