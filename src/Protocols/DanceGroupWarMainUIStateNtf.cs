using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarMainUIStateNtf : ProtoBody
    {
    }
}
