/*
 * Notification type declaring no fields; only the message type is conveyed.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeDanceGroupExtraNtf : ProtoBody
    {
    }
}
