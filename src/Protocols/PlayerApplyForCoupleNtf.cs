/*
 * Notification with the applicant's id, name, message and oath; here applyMsg is tag 3 and oath
 * tag 4, the reverse of the answer request's order.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForCoupleNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong applyPlayerId;
        [ProtoMember(2)]
        public string applyPlayerName;
        [ProtoMember(3)]
        public string applyMsg;
        [ProtoMember(4)]
        public string oath;
    }
}
