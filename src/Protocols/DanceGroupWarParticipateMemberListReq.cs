using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarParticipateMemberListReq : ProtoBody
    {
    }
}
