using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupActivityConfigNtf : ProtoBody
    {
    }
}
