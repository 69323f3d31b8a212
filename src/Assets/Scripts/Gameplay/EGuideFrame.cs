/// <summary>
/// Guide frame kinds: None, Rectangle, or one of three named areas.
/// </summary>
public enum EGuideFrame
{
    None,
    Rectangle,
    GameHall,
    Activity,
    Mall
}
