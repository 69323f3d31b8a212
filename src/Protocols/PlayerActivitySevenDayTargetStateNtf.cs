/*
 * Seven-day target state: begin, end and reward end times plus a list of target statuses, which is
 * positional because its entries hold no ids.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySevenDayTargetStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public DateTime beginTime;

        [ProtoMember(2)]
        public DateTime endTime;

        [ProtoMember(3)]
        public DateTime rewardEndTime;

        [ProtoMember(4)]
        public List<ACTIVITY_TARGET_STATUS_TYPE> targetStatus = new List<ACTIVITY_TARGET_STATUS_TYPE>();
    }
}
