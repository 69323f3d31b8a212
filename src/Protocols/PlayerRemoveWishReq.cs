/*
 * Protobuf message body carrying nothing but the int id of one wish.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerRemoveWishReq : ProtoBody
    {
        [ProtoMember(1)]
        public int wishId;
    }
}
