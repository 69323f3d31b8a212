/*
 * One shop goods entry: ids, pay type, a discount with its begin and end times, a VIP level
 * requirement, three flags and a list of time-or-count options.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MomoGoods
    {
        [ProtoMember(1)]
        public int Id;
        [ProtoMember(2)]
        public int ItemId;
        [ProtoMember(3)]
        public int PayType;
        [ProtoMember(4)]
        public int Discount;
        [ProtoMember(5)]
        public DateTime DiscountBeginTime;
        [ProtoMember(6)]
        public DateTime DiscountEndTime;
        [ProtoMember(7)]
        public int NeedVIPLevel;
        [ProtoMember(8)]
        public bool IsCouple;
        [ProtoMember(9)]
        public bool IsNoSell;
        [ProtoMember(10)]
        public bool IsWish;
        /// <summary>
        /// listTimerOrCountData starts as an empty list, so readers can iterate it without a null
        /// check.
        /// </summary>
        [ProtoMember(11)]
        public List<TimeOrCountData> listTimerOrCountData = new List<TimeOrCountData>();
    }
}
