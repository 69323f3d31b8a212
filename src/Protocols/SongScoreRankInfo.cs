/*
 * Pairs a player's base info with a score for a song ranking.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SongScoreRankInfo
    {
        [ProtoMember(1)]
        public PlayerBaseInfo playerInfo;

        [ProtoMember(2)]
        public int score;
    }
}
