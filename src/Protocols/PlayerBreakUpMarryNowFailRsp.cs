using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpMarryNowFailRsp : ProtoBody
    {
    }
}
