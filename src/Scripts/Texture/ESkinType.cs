/// <summary>
/// Skin kinds; Normal is an alias for Body and shares value 0.
/// </summary>
public enum ESkinType
{
    Body = 0,
    Leg = 1,
    Normal = Body
}
