using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForCoupleNtf : ProtoBody
    {
        [ProtoMember(21)]
        public ulong applyPlayerId;
        [ProtoMember(22)]
        public string applyPlayerName;
        [ProtoMember(23)]
        public string applyMsg;
    }
}
