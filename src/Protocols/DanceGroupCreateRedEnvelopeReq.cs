/*
 * Request giving an EnvelopeType and a message string, as protobuf fields 1 and 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupCreateRedEnvelopeReq : ProtoBody
    {
        [ProtoMember(1)]
        public EnvelopeType envelopeType;
        [ProtoMember(2)]
        public string message;
    }
}
