/// <summary>
/// Automatic emoji choices, with None as value 0.
/// </summary>
public enum EAutoEmoji
{
    None,
    Naughty,
    Surprised,
    Cool,
    Tear
}
