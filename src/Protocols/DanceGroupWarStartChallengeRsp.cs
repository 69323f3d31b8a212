using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarStartChallengeRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID error;
    }
}
