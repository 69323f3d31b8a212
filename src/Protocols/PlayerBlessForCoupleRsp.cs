/*
 * Response carrying an error code, the couple id and an unsigned blessing value.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBlessForCoupleRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
        [ProtoMember(2)]
        public ulong coupleId;
        [ProtoMember(3)]
        public uint blessingValue;
    }
}
