/*
 * Forwards each audition round's beat rank to the inherited CollectBeatRank.
 */
using Protocols;
using UnityEngine;

internal class NoviceTeachAuditionMark : MatchMarkBase
{
    public void HandleAuRound(EMatchBeatRank eBeatRank)
    {
        CollectBeatRank(eBeatRank);
    }
}
