using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetOrderIdReq : ProtoBody
    {
    }
}
