using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityListStateNtf : ProtoBody
    {
    }
}
