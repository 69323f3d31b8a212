using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetBlackListRsp : ProtoBody
    {
    }
}
