using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupActivityInfoReq : ProtoBody
    {
    }
}
