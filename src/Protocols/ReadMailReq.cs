using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ReadMailReq : ProtoBody
    {
    }
}
