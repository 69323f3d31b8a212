/*
 * Protobuf message body returning an error code and a wishStar value.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerUseWishStarRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public int wishStar;
    }
}
