using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupCreateRedEnvelopeRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
    }
}
