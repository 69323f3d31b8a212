/// <summary>
/// Music flags: None, NoviceMatch, MatchInUse, or SoldOut.
/// </summary>
public enum EMusicFlag
{
    None,
    NoviceMatch,
    MatchInUse,
    SoldOut
}
