/// <summary>
/// Music region: None, Chinese mainland, Japan and South Korea, or western.
/// </summary>
public enum EMusicLocation
{
    None,
    Chinese_Mainland,
    Japan_And_South_Korea,
    Western
}
