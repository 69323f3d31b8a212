/*
 * Response with an ErrorID and a GameResourceTypes-to-int map; the map has no initializer, so it
 * is null when not sent.
 */
using Protocols.Error;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerDonateDGResourceRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public Dictionary<GameResourceTypes, int> dictResource;
    }
}
