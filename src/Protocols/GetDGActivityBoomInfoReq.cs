using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityBoomInfoReq : ProtoBody
    {
    }
}
