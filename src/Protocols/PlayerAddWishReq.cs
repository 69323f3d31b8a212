/*
 * Request pairing a goods id with an integer index, as tags 1 and 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddWishReq : ProtoBody
    {
        [ProtoMember(1)]
        public int goodsId;

        [ProtoMember(2)]
        public int index;
    }
}
