using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupOpenRedEnvelopeRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
        [ProtoMember(22)]
        public int redEnvelopeId;
        [ProtoMember(23)]
        public RedEnvelopeInfo envelopeInfo;
    }
}
