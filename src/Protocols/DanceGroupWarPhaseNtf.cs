using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarPhaseNtf : ProtoBody
    {
    }
}
