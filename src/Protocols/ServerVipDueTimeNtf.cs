/*
 * Notice carrying only the VIP due-time state, as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ServerVipDueTimeNtf : ProtoBody
    {
        [ProtoMember(1)]
        public EVipDueTimeState dueState;
    }
}
