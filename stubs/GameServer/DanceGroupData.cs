using System;
using System.Collections.Generic;
using Protocols;

namespace GameServer
{
    /// A dance group as the server keeps it: its info, members by role id, job names, applicants (with when they applied), records and
    /// the end of its dismissal countdown (MinValue when not dismissing).
    public class DanceGroupData
    {
        public DanceGroupBaseInfo Info = new DanceGroupBaseInfo();
        public readonly Dictionary<ulong, DGMemberInfo> Members = new Dictionary<ulong, DGMemberInfo>();
        public readonly Dictionary<EDGJob, string> JobNames = new Dictionary<EDGJob, string>();
        public readonly List<ulong> Applicants = new List<ulong>();
        public readonly Dictionary<ulong, DateTime> AppliedAt = new Dictionary<ulong, DateTime>();
        public readonly List<string> Records = new List<string>();
        public DateTime DismissAt = DateTime.MinValue;
        public readonly Dictionary<ulong, DateTime> SignIns = new Dictionary<ulong, DateTime>();
        public int WeeklyBoom;
        public readonly Dictionary<ulong, HashSet<int>> BoomDrawn = new Dictionary<ulong, HashSet<int>>();
        public readonly Dictionary<ulong, HashSet<DanceGroupMissionTypes>> MissionsDrawn = new Dictionary<ulong, HashSet<DanceGroupMissionTypes>>();
        public int DoodlePercent;
        public readonly Dictionary<ulong, List<DateTime>> Doodles = new Dictionary<ulong, List<DateTime>>();
        public readonly HashSet<ulong> DoodleRewarded = new HashSet<ulong>();
        public readonly List<RedEnvelopeInfo> Envelopes = new List<RedEnvelopeInfo>();

        public DanceGroupOverallInfoBody Overall()
        {
            Info.memberCount = Members.Count;
            Info.GroupStatus = DismissAt == DateTime.MinValue ? DanceGroupStatus.Normal : DanceGroupStatus.Dismissing;
            return new DanceGroupOverallInfoBody { GroupBaseInfo = Info, JobNameSet = new Dictionary<EDGJob, string>(JobNames) };
        }

        /// The seconds left before an applicant's application, standing for the given seconds, lapses.
        public int ApplyLeftSeconds(ulong roleId, int seconds)
        {
            return Math.Max(0, (int)Math.Ceiling((AppliedAt[roleId].AddSeconds(seconds) - DateTime.UtcNow).TotalSeconds));
        }

        public int DismissLeftSeconds()
        {
            return DismissAt == DateTime.MinValue ? 0 : Math.Max(0, (int)Math.Ceiling((DismissAt - DateTime.UtcNow).TotalSeconds));
        }
    }
}
