using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpMarryNowFailRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
    }
}
