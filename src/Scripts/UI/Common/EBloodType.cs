/// <summary>
/// Blood type values; the shown enum defines only None.
/// </summary>
public enum EBloodType
{
    None
}
