using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleMessageInfoReq : ProtoBody
    {
        [ProtoMember(21)]
        public int pageIndex;
        [ProtoMember(22)]
        public ulong targetPlayerId;
    }
}
