/*
 * Empty protobuf-net message body; the class declares no serialized fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddCoupleExpNtf : ProtoBody
    {
    }
}
