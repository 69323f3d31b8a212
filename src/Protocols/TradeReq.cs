/*
 * Fieldless request; the message type is the whole content.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class TradeReq : ProtoBody
    {
    }
}
