using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetAttrRsp : ProtoBody
    {
    }
}
