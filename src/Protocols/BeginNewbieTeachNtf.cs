/*
 * Notification carrying one EDanceMode value, serialized as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class BeginNewbieTeachNtf : ProtoBody
    {
        [ProtoMember(1)]
        public EDanceMode mode;
    }
}
