/*
 * Protobuf message body giving a wish id and its current wishStar value.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerUpdateWishStarNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int wishId;

        [ProtoMember(2)]
        public int wishStar;
    }
}
