using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetMomoMemberStateRsp : ProtoBody
    {
    }
}
