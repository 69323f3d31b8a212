/*
 * Protobuf contract describing one red envelope: its id and type, the sender's id, name, sex, job
 * and base info, a message, the send time, an expired flag, a reward item and a list of per-opener
 * RedEnvelopeState entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RedEnvelopeInfo
    {
        [ProtoMember(1)]
        public int redEnvelopeId;
        [ProtoMember(2)]
        public EnvelopeType envelopeType;
        [ProtoMember(3)]
        public ulong senderId;
        [ProtoMember(4)]
        public string senderName;
        [ProtoMember(5)]
        public int senderSex;
        [ProtoMember(6)]
        public EDGJob senderjob;
        [ProtoMember(7)]
        public PlayerBaseInfo baseInfo;
        [ProtoMember(8)]
        public string message;
        [ProtoMember(9)]
        public DateTime sendTime;
        [ProtoMember(10)]
        public bool expired;
        [ProtoMember(11)]
        public ItemAddInfo rewardItem;
        /// <summary>
        /// Initialized empty, so a newly built instance can be filled without a null check.
        /// </summary>
        [ProtoMember(12)]
        public List<RedEnvelopeState> redEnvelopes = new List<RedEnvelopeState>();
    }
}
