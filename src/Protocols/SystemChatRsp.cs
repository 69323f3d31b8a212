/*
 * Fieldless reply; the message type is its only content.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SystemChatRsp : ProtoBody
    {
    }
}
