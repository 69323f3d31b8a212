/// <summary>
/// Arrow direction of one ball in an audition round operator.
/// </summary>
public enum EAuditionBallType
{
    Left,
    Up,
    Right,
    Down
}
