/*
 * Response with an error code and a CoupleMsgItem, the same item type that the break-up
 * notification carries.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpCoupleRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
        [ProtoMember(2)]
        public Protocols.CoupleMsgItem msgItem;
    }
}
