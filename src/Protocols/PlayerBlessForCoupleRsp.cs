using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBlessForCoupleRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
        [ProtoMember(22)]
        public ulong coupleId;
        [ProtoMember(23)]
        public uint blessingValue;
    }
}
