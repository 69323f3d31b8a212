/*
 * Protobuf request that carries one productId string.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetOrderIdReq : ProtoBody
    {
        [ProtoMember(1)]
        public string productId;
    }
}
