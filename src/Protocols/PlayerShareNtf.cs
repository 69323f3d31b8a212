using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerShareNtf : ProtoBody
    {
    }
}
