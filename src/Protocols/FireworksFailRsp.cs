using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FireworksFailRsp : ProtoBody
    {
    }
}
