/*
 * Response with an error code and a WishItem; item has no initializer, so it is null when tag 2 is
 * not sent.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddWishRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public WishItem item;
    }
}
