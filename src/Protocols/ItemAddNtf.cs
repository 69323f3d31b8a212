/*
 * Announces added items with their source and a needDressNow flag; listItems starts as an empty
 * list, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemAddNtf : ProtoBody
    {
        [ProtoMember(1)]
        public EItemActionSrc actionSrc;
        [ProtoMember(2)]
        public List<ItemAddInfo> listItems = new List<ItemAddInfo>();
        [ProtoMember(3)]
        public bool needDressNow;
    }
}
