/*
 * Notification contract that declares no serialized members of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class OnCrossTimeNtf : ProtoBody
    {
    }
}
