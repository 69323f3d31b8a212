/*
 * Protobuf reply with an ErrorID, an embedded GetOrderIdReq and the orderId string.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetOrderIdRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public GetOrderIdReq req;

        [ProtoMember(3)]
        public string orderId;
    }
}
