/*
 * Protobuf-net contract that declares no fields, so each instance carries no data on the wire.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ActivityClaimedItem
    {
    }
}
