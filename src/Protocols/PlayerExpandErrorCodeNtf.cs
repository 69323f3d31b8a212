using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerExpandErrorCodeNtf : ProtoBody
    {
    }
}
