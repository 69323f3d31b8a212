/*
 * Protobuf reply with an errorCode, an embedded GetPlayerAttrReq, a PlayerAttrClientNtf, and
 * WishItem entries keyed by integer in a map that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerAttrRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public GetPlayerAttrReq req;

        [ProtoMember(3)]
        public PlayerAttrClientNtf ntf;

        [ProtoMember(4)]
        public Dictionary<int, WishItem> wishMap = new Dictionary<int, WishItem>();
    }
}
