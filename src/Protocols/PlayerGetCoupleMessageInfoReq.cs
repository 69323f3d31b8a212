/*
 * Request with a page index and the target player's id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleMessageInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public int pageIndex;
        [ProtoMember(2)]
        public ulong targetPlayerId;
    }
}
