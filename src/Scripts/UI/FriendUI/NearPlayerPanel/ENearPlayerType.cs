/// <summary>
/// Nearby player filter: all, male or female.
/// </summary>
public enum ENearPlayerType
{
    All,
    Male,
    Female
}
