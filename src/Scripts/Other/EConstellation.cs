/// <summary>
/// Constellation values; the shown enum defines only None, value 0.
/// </summary>
public enum EConstellation
{
    None
}
