using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddBuffNtf : ProtoBody
    {
    }
}
