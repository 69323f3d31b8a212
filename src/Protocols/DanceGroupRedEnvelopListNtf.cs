using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupRedEnvelopListNtf : ProtoBody
    {
    }
}
