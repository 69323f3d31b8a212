using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupRedEnvelopListNtf : ProtoBody
    {
        [ProtoMember(21)]
        public EnvelopeOpType opType;
        [ProtoMember(22)]
        public List<RedEnvelopeInfo> envelopeList;
    }
}
