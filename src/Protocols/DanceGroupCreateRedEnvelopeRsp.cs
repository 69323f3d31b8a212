/*
 * Reply message carrying only an error code in field 1.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupCreateRedEnvelopeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
    }
}
