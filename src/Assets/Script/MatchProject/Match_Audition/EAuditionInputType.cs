/// <summary>
/// Arrow input in an audition round, plus None past the four.
/// </summary>
public enum EAuditionInputType
{
    Left,
    Up,
    Right,
    Down,
    None
}
