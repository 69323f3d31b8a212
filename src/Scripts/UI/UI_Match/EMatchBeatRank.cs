/// <summary>
/// Beat ranks from Miss up to Perfect, followed by Normal.
/// </summary>
public enum EMatchBeatRank
{
    Miss,
    Bad,
    Good,
    Great,
    Perfect,
    Normal
}
