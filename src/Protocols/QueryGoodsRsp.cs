/*
 * Goods query reply with no fields, so its body is empty.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class QueryGoodsRsp : ProtoBody
    {
    }
}
