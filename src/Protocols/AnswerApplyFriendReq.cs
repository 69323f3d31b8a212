/*
 * Request naming an applicant by 64-bit id (field 1) plus a boolean agree flag (field 2).
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AnswerApplyFriendReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong applyPlayerId;

        [ProtoMember(2)]
        public bool agree;
    }
}
