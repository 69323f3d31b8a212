/*
 * Protobuf reply with an ErrorID and StaticData RecommendClothStaticData entries in
 * listRandomGoods, which starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetRecommendClothListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
        [ProtoMember(2)]
        public List<StaticData.RecommendClothStaticData> listRandomGoods = new List<StaticData.RecommendClothStaticData>();
    }
}
