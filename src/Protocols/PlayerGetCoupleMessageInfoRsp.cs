/*
 * Paged response with an error code, the page index, the total page count and the messages;
 * coupleMessage has no initializer, so it is null when no entries arrive.
 */
using Protocols.Error;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleMessageInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
        [ProtoMember(2)]
        public int pageIndex;
        [ProtoMember(3)]
        public int totalPage;
        [ProtoMember(4)]
        public List<Protocols.CoupleMsgItem> coupleMessage;
    }
}
