/*
 * Protobuf reply with an errorCode, an embedded GetMultiPlayerAttrReq, and PlayerAttrClientNtf
 * values keyed by player id, starting empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetMultiPlayerAttrRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public GetMultiPlayerAttrReq req;

        [ProtoMember(3)]
        public Dictionary<ulong, PlayerAttrClientNtf> dictPlayerAttr = new Dictionary<ulong, PlayerAttrClientNtf>();
    }
}
