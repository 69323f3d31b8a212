using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetInviteeListOfRandomRsp : ProtoBody
    {
    }
}
