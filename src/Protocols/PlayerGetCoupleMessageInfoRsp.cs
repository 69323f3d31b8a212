using Protocols.Error;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleMessageInfoRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
        [ProtoMember(22)]
        public int pageIndex;
        [ProtoMember(23)]
        public int totalPage;
        [ProtoMember(24)]
        public List<Protocols.CoupleMsgItem> coupleMessage;
    }
}
