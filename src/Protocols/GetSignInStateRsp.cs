using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetSignInStateRsp : ProtoBody
    {
    }
}
