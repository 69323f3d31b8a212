/// <summary>
/// Declares no members, so only the default value zero exists.
/// </summary>
public enum ELyricInputType
{
}
