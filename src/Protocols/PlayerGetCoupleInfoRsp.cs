using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleInfoRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
    }
}
