using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class TeamStateNtf : ProtoBody
    {
    }
}
