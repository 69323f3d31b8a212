/*
 * Protobuf reply that returns only an ErrorID for a challenge start.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarStartChallengeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }
}
