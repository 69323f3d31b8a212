using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivitySignInInfoReq : ProtoBody
    {
    }
}
