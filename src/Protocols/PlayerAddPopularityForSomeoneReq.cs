/*
 * Request naming a target player id plus an item id and an item count, as protobuf-net tags 1 to
 * 3.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddPopularityForSomeoneReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetPlayerId;

        [ProtoMember(2)]
        public int itemId;

        [ProtoMember(3)]
        public int itemCount;
    }
}
