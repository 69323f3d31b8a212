/*
 * Asks for an item list, passing a single int col as field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemListReq : ProtoBody
    {
        [ProtoMember(1)]
        public int col;
    }
}
