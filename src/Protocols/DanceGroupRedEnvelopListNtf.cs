/*
 * Notification with an EnvelopeOpType, a list of RedEnvelopeInfo, and three int lists labelled
 * advanced, normal and small.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupRedEnvelopListNtf : ProtoBody
    {
        [ProtoMember(1)]
        public EnvelopeOpType opType;
        /// <summary>
        /// No initializer: unlike the three int lists, this is null after deserialization when no
        /// envelopes are sent.
        /// </summary>
        [ProtoMember(2)]
        public List<RedEnvelopeInfo> envelopeList;
        [ProtoMember(3)]
        public List<int> advancedInfo = new List<int>();
        [ProtoMember(4)]
        public List<int> normalInfo = new List<int>();
        [ProtoMember(5)]
        public List<int> smallInfo = new List<int>();
    }
}
