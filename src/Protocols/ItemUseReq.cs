/*
 * Requests use of count units of itemId, with col sent alongside as field 3.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemUseReq : ProtoBody
    {
        [ProtoMember(1)]
        public int itemId;
        [ProtoMember(2)]
        public int count;
        [ProtoMember(3)]
        public int col;
    }
}
