using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarStartChallengeRsp : ProtoBody
    {
    }
}
