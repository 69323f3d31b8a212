using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CreateAccountReq : ProtoBody
    {
    }
}
