using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarChallengeResultNtf : ProtoBody
    {
    }
}
