/*
 * Response nesting a PlayerChangeAttrReq with an ErrorID map that is keyed by string, like the
 * request's dictAttrs.
 */
using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeAttrRsp : ProtoBody
    {
        [ProtoMember(1)]
        public PlayerChangeAttrReq req;
        [ProtoMember(2)]
        public Dictionary<string, ErrorID> dictErrors = new Dictionary<string, ErrorID>();
    }
}
