using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarParticipateMemberListStateNtf : ProtoBody
    {
    }
}
