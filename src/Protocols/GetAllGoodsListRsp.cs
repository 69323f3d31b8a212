/*
 * Protobuf reply with an ErrorID and a list of goods entries that arrives empty rather than null
 * when none are sent.
 */
using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetAllGoodsListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
        [ProtoMember(2)]
        public List<MomoGoods> listGoods = new List<MomoGoods>();
    }
}
