using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityBoomInfoRsp : ProtoBody
    {
    }
}
