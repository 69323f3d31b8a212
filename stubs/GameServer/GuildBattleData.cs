using System.Collections.Generic;
using Protocols;

namespace GameServer
{
    /// A dance group's part in the guild battle: its enrolment, participants, prepare contributions and
    /// resource, challenges left by role, and its stage score.
    public class GuildBattleData
    {
        public bool Enrolled;
        public readonly HashSet<ulong> Participants = new HashSet<ulong>();
        public readonly Dictionary<ulong, int> Contributions = new Dictionary<ulong, int>();
        public readonly Dictionary<ulong, int> ChallengesUsed = new Dictionary<ulong, int>();
        public int Resource;
        public int Scores;
    }
}
