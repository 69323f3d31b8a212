/*
 * Full roulette snapshot: version, server and reset times, point and coin counters, the roulette
 * item id, loot slots and draw history.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int version;

        /// <summary>
        /// Because serverTime arrives with resetTime, a receiver can measure the time left until
        /// reset against the sender's clock.
        /// </summary>
        [ProtoMember(2)]
        public DateTime serverTime;

        [ProtoMember(3)]
        public DateTime resetTime;

        [ProtoMember(4)]
        public int luckyPoints;

        [ProtoMember(5)]
        public int rouletteCoinNumber;

        [ProtoMember(6)]
        public int rouletteItemId;

        [ProtoMember(7)]
        public int roulettePoints;

        [ProtoMember(8)]
        public List<ItemAddInfo> lootSlots = new List<ItemAddInfo>();

        [ProtoMember(9)]
        public List<RouletteDrawRecord> drawRecords = new List<RouletteDrawRecord>();
    }
}
