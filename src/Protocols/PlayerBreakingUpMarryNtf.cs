using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakingUpMarryNtf : ProtoBody
    {
    }
}
