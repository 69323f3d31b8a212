/// <summary>
/// Enum with a single member, Internal, whose value is zero.
/// </summary>
public enum EThirdType
{
    Internal
}
