/*
 * Request message carrying one 64-bit unsigned target player id as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AddBlackReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetPlayerId;
    }
}
