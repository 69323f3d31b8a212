/*
 * Protobuf message body wrapping a single BuffData value.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerUpdateBuffNtf : ProtoBody
    {
        [ProtoMember(1)]
        public BuffData buff;
    }
}
