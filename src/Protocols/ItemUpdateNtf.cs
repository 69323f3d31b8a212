/*
 * Pushes changed slots as GridItem entries; the list is initialized empty, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemUpdateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<GridItem> updateData = new List<GridItem>();
    }
}
