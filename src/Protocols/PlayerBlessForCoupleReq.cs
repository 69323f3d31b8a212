/*
 * Request naming a couple id together with an item id and an item count, in tags 1 to 3.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBlessForCoupleReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong coupleId;
        [ProtoMember(2)]
        public int itemId;
        [ProtoMember(3)]
        public int itemCount;
    }
}
