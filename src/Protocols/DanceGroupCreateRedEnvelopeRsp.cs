using Protocols.Error;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupCreateRedEnvelopeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
    }
}
