/*
 * Embeds the request next to an int-to-ErrorID map, which allows separate outcomes rather than one
 * shared error code.
 */
using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class ItemEquipMultiRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ItemEquipMultiReq req;
        [ProtoMember(2)]
        public Dictionary<int, ErrorID> dictErrorID = new Dictionary<int, ErrorID>();
    }
}
