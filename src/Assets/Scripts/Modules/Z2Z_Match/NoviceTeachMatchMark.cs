/// <summary>
/// Lets tutorial scenes record a beat rank through the inherited CollectBeatRank.
/// </summary>
public class NoviceTeachMatchMark : MatchMarkBase
{
    public void HandleBeatRank(EMatchBeatRank eBeatRank)
    {
        CollectBeatRank(eBeatRank);
    }
}
