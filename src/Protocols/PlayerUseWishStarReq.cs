/*
 * Protobuf message body naming a target player id, a wish id and a wishStar amount.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerUseWishStarReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetId;

        [ProtoMember(2)]
        public int wishId;

        [ProtoMember(3)]
        public int wishStar;
    }
}
