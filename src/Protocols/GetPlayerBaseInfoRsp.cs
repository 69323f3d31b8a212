using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerBaseInfoRsp : ProtoBody
    {
    }
}
