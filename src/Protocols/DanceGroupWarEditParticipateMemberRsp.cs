using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarEditParticipateMemberRsp : ProtoBody
    {
    }
}
