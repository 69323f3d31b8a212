using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarEditParticipateMemberReq : ProtoBody
    {
    }
}
