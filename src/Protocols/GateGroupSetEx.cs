/*
 * Protobuf message body with no fields declared in this class.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GateGroupSetEx : ProtoBody
    {
    }
}
