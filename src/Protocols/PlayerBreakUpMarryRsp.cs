using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpMarryRsp : ProtoBody
    {
    }
}
