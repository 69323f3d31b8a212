/// <summary>
/// Selects whether a share carries a photo or text.
/// </summary>
public enum EShareType
{
    SharePhoto,
    ShareText
}
