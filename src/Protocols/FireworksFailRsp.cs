/*
 * Protobuf failure reply that returns an ErrorID together with a FireworksReq.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FireworksFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public FireworksReq req;
    }
}
