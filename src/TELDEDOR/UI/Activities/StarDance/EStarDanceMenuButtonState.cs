/// <summary>
/// States of a star dance menu button, from None to Closed.
/// </summary>
public enum EStarDanceMenuButtonState
{
    None,
    OpenSoon,
    Opening,
    Closed
}
