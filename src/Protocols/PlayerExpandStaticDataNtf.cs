using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerExpandStaticDataNtf : ProtoBody
    {
    }
}
