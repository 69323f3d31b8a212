/// <summary>
/// Enumeration with a single value, GetAttr.
/// </summary>
public enum EUseType
{
    GetAttr
}
