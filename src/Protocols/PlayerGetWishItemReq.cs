/*
 * Request naming a wish by its integer id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishItemReq : ProtoBody
    {
        [ProtoMember(1)]
        public int wishId;
    }
}
