using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleInfoReq : ProtoBody
    {
        [ProtoMember(21)]
        public ulong targetPlayerId;
    }
}
