using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetOrderIdRsp : ProtoBody
    {
    }
}
