/// <summary>
/// Tags for chat lines, System through Visible, in declared order.
/// </summary>
public enum EChatTag
{
    System,
    loudSpeaker,
    Multiple,
    Current,
    DanceGroup,
    City,
    MiniLoudSpeaker,
    MiniMultiple,
    Visible
}
