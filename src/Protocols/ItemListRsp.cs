/*
 * Returns an ErrorID and the item data as a list of strings, not as structured GridItem entries.
 */
using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class ItemListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errCode;
        [ProtoMember(2)]
        public List<string> itemDatas = new List<string>();
    }
}
