/*
 * Wraps an ErrorID and a nested PlayerGetActivityItemExchangeRsp as fields 1 and 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityItemExchangeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public PlayerGetActivityItemExchangeRsp rsp;
    }
}
