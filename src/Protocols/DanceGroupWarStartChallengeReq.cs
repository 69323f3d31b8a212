using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarStartChallengeReq : ProtoBody
    {
    }
}
