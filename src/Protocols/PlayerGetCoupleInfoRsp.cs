/*
 * Describes a couple in one message: ids, experience and level, oath, counters, two DateTime
 * fields, wish item ids, messages, each partner's id, name and attributes, and an error code in
 * the last tag, 21.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ulong coupleId;
        [ProtoMember(2)]
        public ulong targetPlayerID;
        [ProtoMember(3)]
        public int coupleExp;
        [ProtoMember(4)]
        public int coupleLevel;
        [ProtoMember(5)]
        public DateTime becomeCoupleTime;
        [ProtoMember(6)]
        public string oath;
        [ProtoMember(7)]
        public int msgNumRemaining;
        [ProtoMember(8)]
        public uint blessingValue;
        [ProtoMember(9)]
        public uint breakUpMarryCountDown;
        [ProtoMember(10)]
        public ulong BreakUpMarryOriginator;
        [ProtoMember(11)]
        public int coupleState;
        [ProtoMember(12)]
        public DateTime weddingDate;
        /// <summary>
        /// Both lists start out empty, so a reply without entries yields empty lists, not null.
        /// </summary>
        [ProtoMember(13)]
        public List<int> wishOfItemIdList = new List<int>();
        [ProtoMember(14)]
        public List<CoupleMsgItem> coupleMessage = new List<CoupleMsgItem>();
        [ProtoMember(15)]
        public ulong maleId;
        [ProtoMember(16)]
        public string maleName;
        /// <summary>
        /// PlayerAttrClientNtf fills AttrsDict only when Decode is called, so decode maleAttr and
        /// feMaleAttr before reading their values.
        /// </summary>
        [ProtoMember(17)]
        public PlayerAttrClientNtf maleAttr;
        [ProtoMember(18)]
        public ulong femaleId;
        [ProtoMember(19)]
        public string femaleName;
        [ProtoMember(20)]
        public PlayerAttrClientNtf feMaleAttr;
        [ProtoMember(21)]
        public ErrorID errorCode;
    }
}
