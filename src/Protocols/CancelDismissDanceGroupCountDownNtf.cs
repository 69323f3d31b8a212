/*
 * Notification type that declares no fields of its own beyond whatever ProtoBody defines.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CancelDismissDanceGroupCountDownNtf : ProtoBody
    {
    }
}
