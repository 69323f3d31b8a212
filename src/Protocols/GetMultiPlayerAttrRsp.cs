using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetMultiPlayerAttrRsp : ProtoBody
    {
    }
}
