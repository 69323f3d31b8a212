/*
 * Response carrying an error code, the target player id and an unsigned popularity value, in tags
 * 1 to 3.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddPopularityForSomeoneRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public ulong targetPlayerId;

        [ProtoMember(3)]
        public uint popularityValue;
    }
}
