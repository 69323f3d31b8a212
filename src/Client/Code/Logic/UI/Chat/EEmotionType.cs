/// <summary>
/// Chat emotion kinds, with None as the zero value.
/// </summary>
public enum EEmotionType
{
    None,
    Wave,
    Emotion,
    Vip
}
