/*
 * Reply message carrying one error code as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CloseDancePositionRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;
    }
}
