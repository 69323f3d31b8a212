using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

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
        public List<CoupleMsgItem> coupleMessage = new List<CoupleMsgItem>();
    }
}
