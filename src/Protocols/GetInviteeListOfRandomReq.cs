using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetInviteeListOfRandomReq : ProtoBody
    {
    }
}
