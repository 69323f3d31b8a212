using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBuffNtf : ProtoBody
    {
    }
}
