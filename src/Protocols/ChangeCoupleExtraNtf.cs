/*
 * Notification type that adds no fields of its own to ProtoBody.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeCoupleExtraNtf : ProtoBody
    {
    }
}
