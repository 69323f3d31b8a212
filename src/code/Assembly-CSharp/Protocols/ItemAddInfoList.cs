/*
 * A protobuf message that carries ItemAddInfo entries as the repeated field 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemAddInfoList
    {
        [ProtoMember(1)]
        public List<ItemAddInfo> itemList = new List<ItemAddInfo>();
    }
}
