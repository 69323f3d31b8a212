/*
 * Protobuf message body carrying just the message text as a string.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSendCoupleMessageInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public string message;
    }
}
