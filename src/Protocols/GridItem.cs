/*
 * One inventory slot: item id and count, two remaining-time counters, equip and expiry flags, and
 * three timestamps.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GridItem
    {
        /// <summary>
        /// Tags 1 to 9 fix the wire layout, so renumbering any of them breaks decoding on the other
        /// side.
        /// </summary>
        [ProtoMember(1)]
        public int ItemId;
        [ProtoMember(2)]
        public int Count;
        [ProtoMember(3)]
        public int LeftCDTime;
        [ProtoMember(4)]
        public int LeftLiveTime;
        [ProtoMember(5)]
        public bool isEquiped;
        [ProtoMember(6)]
        public bool isExpired;
        [ProtoMember(7)]
        public DateTime CreateTime;
        [ProtoMember(8)]
        public DateTime TimeoutLimit;
        [ProtoMember(9)]
        public DateTime TimeoutRenew;
    }
}
