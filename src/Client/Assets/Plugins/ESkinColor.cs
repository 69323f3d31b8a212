/// <summary>
/// Skin color choices, with Undefine at -1 below the zero-based values.
/// </summary>
public enum ESkinColor
{
    Undefine = -1,
    ToggleWhite = 0,
    ToggleYellow = 1,
    ToggleBlack = 2,
    Normal = 3
}
