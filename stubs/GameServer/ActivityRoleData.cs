using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Protocols;

namespace GameServer
{
    /// What the server keeps of one role's activities: targets reached, targets claimed by activity, recharge and
    /// consumption totals, online time, the exchanges made, puzzle pieces, secret zone cards, roulette
    /// and star dance points and bottles bought, and what the role has done that targets and quests count
    /// (matches danced and tutorials begun with their times, its best grade, roulette draws).
    public class ActivityRoleData
    {
        private static readonly ConditionalWeakTable<RoleData, ActivityRoleData> s_Roles = new ConditionalWeakTable<RoleData, ActivityRoleData>();

        public readonly HashSet<int> Reached = new HashSet<int>();
        public readonly Dictionary<int, HashSet<int>> Claimed = new Dictionary<int, HashSet<int>>();
        public readonly Dictionary<int, int> Exchanges = new Dictionary<int, int>();
        public readonly Dictionary<int, int> DailyTargetTimes = new Dictionary<int, int>();
        public int TotalRecharge;
        public int DayRecharge;
        public int TotalConsumption;
        public int OnlineSeconds;
        public DateTime OnlineSince;
        public int LevelUpRewardLevel;
        public readonly Dictionary<int, HashSet<int>> Scraped = new Dictionary<int, HashSet<int>>();
        public readonly List<SecretZoneCard> SecretCards = new List<SecretZoneCard>();
        public int RoulettePoints;
        public int LuckyPoints;
        public int StarLight;
        public readonly Dictionary<int, int> Bottles = new Dictionary<int, int>();
        public bool StarRankClaimed;
        public readonly List<DateTime> Matches = new List<DateTime>();
        public readonly List<DateTime> Tutorials = new List<DateTime>();
        public EDanceGrade BestGrade;
        public int RouletteDraws;

        public static ActivityRoleData Of(RoleData role)
        {
            return s_Roles.GetValue(role, r => new ActivityRoleData());
        }

        public HashSet<int> ClaimedOf(int activityId)
        {
            HashSet<int> set;
            if (!Claimed.TryGetValue(activityId, out set))
            {
                set = new HashSet<int>();
                Claimed[activityId] = set;
            }
            return set;
        }

        public int TotalOnline()
        {
            return OnlineSeconds + (OnlineSince == default(DateTime) ? 0 : (int)(DateTime.Now - OnlineSince).TotalSeconds);
        }
    }
}
