using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FireworksReq : ProtoBody
    {
    }
}
