using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class int : ProtoBody
    {
    }
}
