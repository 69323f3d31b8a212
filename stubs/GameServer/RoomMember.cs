using System.Collections.Generic;
using Protocols;

namespace GameServer
{
    /// A role in a dance room: its status (dancer, judge, audience), seat, state (wait, ready, ...) and team.
    public class RoomMember
    {
        public ClientSession Session;
        public EDanceScenePlayerStatus Status;
        public int Position;
        public EDanceScenePlayerState State = EDanceScenePlayerState.Wait;
        public TeamId Team;
        public int Mark;
        public readonly Dictionary<ERoundRank, int> Ranks = new Dictionary<ERoundRank, int>();
        /// The beat ranks in the order reported (a round's, then a hold's or a press's middle beats and end), for the
        /// results' combo and Perfect streak.
        public readonly List<ERoundRank> Rounds = new List<ERoundRank>();

        public ulong RoleId
        {
            get { return Session.Role.RoleId; }
        }
    }
}
