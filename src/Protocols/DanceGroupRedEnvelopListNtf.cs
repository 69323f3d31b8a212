using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupRedEnvelopListNtf : ProtoBody
    {
        [ProtoMember(1)]
        public EnvelopeOpType opType;
        [ProtoMember(2)]
        public List<RedEnvelopeInfo> envelopeList;
        [ProtoMember(3)]
        public List<int> advancedInfo;
        [ProtoMember(4)]
        public List<int> normalInfo;
        [ProtoMember(5)]
        public List<int> smallInfo;
    }
}
