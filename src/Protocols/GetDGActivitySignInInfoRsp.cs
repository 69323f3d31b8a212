using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivitySignInInfoRsp : ProtoBody
    {
    }
}
