/*
 * Protobuf message body carrying only the target line id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSwitchLineReq : ProtoBody
    {
        [ProtoMember(1)]
        public int lineId;
    }
}
