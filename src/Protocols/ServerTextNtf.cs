using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ServerTextNtf : ProtoBody
    {
    }
}
