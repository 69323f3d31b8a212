using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerBaseInfoReq : ProtoBody
    {
    }
}
