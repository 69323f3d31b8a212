/*
 * Request holding a single int dance position as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CloseDancePositionReq : ProtoBody
    {
        [ProtoMember(1)]
        public int pos;
    }
}
