using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerUpdateBuffNtf : ProtoBody
    {
    }
}
