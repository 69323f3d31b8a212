/*
 * Reply with an error code, the int envelope id it concerns and a RedEnvelopeInfo, fields 1 to 3.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupOpenRedEnvelopeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
        [ProtoMember(2)]
        public int redEnvelopeId;
        [ProtoMember(3)]
        public RedEnvelopeInfo envelopeInfo;
    }
}
