/// <summary>
/// Four guide directions, declared Up, Down, Left, Right.
/// </summary>
public enum EGuideDirection
{
    Up,
    Down,
    Left,
    Right
}
