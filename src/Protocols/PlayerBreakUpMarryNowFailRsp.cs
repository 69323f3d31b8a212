/*
 * Failure response holding only an ErrorID.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpMarryNowFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
    }
}
