/*
 * Response whose single ErrorID field is named code.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerInviteDateRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID code;
    }
}
