using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForCoupleRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
    }
}
