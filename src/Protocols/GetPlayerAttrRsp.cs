using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerAttrRsp : ProtoBody
    {
    }
}
