/*
 * Notification carrying a single integer wish id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int wishId;
    }
}
