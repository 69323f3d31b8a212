/*
 * Sends equipment changes as an int-to-int dictionary, which protobuf-net writes as repeated
 * key/value pairs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemEquipMultiReq : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<int, int> dictChangedEquipment = new Dictionary<int, int>();
    }
}
