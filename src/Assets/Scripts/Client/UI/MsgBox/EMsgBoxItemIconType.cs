/// <summary>
/// Icon kind for a message box item, None through Level.
/// </summary>
public enum EMsgBoxItemIconType
{
    None,
    Default,
    DanceGroup,
    Mall,
    Friend,
    Qinglv,
    RedEvlelope,
    Level
}
