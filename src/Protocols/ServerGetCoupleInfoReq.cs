/*
 * Fieldless protobuf message body, so the message type alone carries its meaning.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ServerGetCoupleInfoReq : ProtoBody
    {
    }
}
