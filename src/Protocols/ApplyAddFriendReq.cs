/*
 * Request holding a 64-bit target player id (field 1) and an int named call (field 2).
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ApplyAddFriendReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetPlayerId;

        [ProtoMember(2)]
        public int call;
    }
}
