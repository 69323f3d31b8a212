using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGoBackBreakUpMarryRsp : ProtoBody
    {
    }
}
