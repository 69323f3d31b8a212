using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerDonateDGResourceRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public Dictionary<GameResourceTypes, int> dictResource = new Dictionary<GameResourceTypes, int>();
    }
}
