using Protocols.Error;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpMarryNowFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
    }
}
