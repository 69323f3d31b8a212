/*
 * Request giving a group id and a map from integer keys to integer counts, which starts out empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerDonateDGResourceReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public Dictionary<int, int> dictItemCount = new Dictionary<int, int>();
    }
}
