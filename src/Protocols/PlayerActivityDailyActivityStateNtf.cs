/*
 * Daily activity snapshot: activity id, begin time, current points, target configs, two int lists
 * of completion counts and a list of chests, each list initialized empty.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityDailyActivityStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public DateTime beginTime;

        [ProtoMember(3)]
        public int curActivityPoints;

        [ProtoMember(4)]
        public List<StaticData.DailyActivityConf> targetConfs = new List<StaticData.DailyActivityConf>();

        /// <summary>
        /// completedTargetTimes and completedTargetMaxTimes are separate lists, and nothing in the
        /// contract ties their lengths to targetConfs.
        /// </summary>
        [ProtoMember(5)]
        public List<int> completedTargetTimes = new List<int>();

        [ProtoMember(6)]
        public List<int> completedTargetMaxTimes = new List<int>();

        [ProtoMember(7)]
        public List<DailyActivityChest> chests = new List<DailyActivityChest>();
    }
}
