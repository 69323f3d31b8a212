/*
 * Request giving a dance group id and a new integer badge.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeDGBadgeReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public int newBadge;
    }
}
