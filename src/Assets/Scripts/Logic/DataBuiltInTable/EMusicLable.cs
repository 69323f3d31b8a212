/// <summary>
/// Music label: None, Hot or New, in that order.
/// </summary>
public enum EMusicLable
{
    None,
    Hot,
    New
}
