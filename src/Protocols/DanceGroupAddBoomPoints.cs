/*
 * Message type that declares no fields of its own beyond ProtoBody.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupAddBoomPoints : ProtoBody
    {
    }
}
