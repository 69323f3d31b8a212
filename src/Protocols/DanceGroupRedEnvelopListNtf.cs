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
    }
}
