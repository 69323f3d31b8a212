/*
 * Replies to the exchange with only an ErrorID errCode.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceExchangeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;
    }
}
