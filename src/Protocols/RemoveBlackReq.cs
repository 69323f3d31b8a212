/*
 * Protobuf message body carrying only the target player's id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RemoveBlackReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetPlayerId;
    }
}
