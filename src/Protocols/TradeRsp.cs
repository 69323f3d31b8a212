/*
 * Fieldless reply; the message type is the whole content.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class TradeRsp : ProtoBody
    {
    }
}
