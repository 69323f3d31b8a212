/*
 * Goods list request contract that declares no serialized fields beyond ProtoBody.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GoodsListReq : ProtoBody
    {
    }
}
