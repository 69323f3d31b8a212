/*
 * Request naming one red envelope by its int id, field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupOpenRedEnvelopeReq : ProtoBody
    {
        [ProtoMember(1)]
        public int redEnvelopeId;
    }
}
