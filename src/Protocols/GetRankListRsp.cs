/*
 * Protobuf reply with an errorCode, the embedded request, Elem and CoupleElem entries as separate
 * lists that both start empty, plus myTrend and a long value.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRankListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public GetRankListReq req;

        [ProtoMember(3)]
        public List<Elem> list = new List<Elem>();

        [ProtoMember(4)]
        public List<CoupleElem> coupleList = new List<CoupleElem>();

        [ProtoMember(5)]
        public int myTrend;

        [ProtoMember(6)]
        public long value;
    }
}
