/// <summary>
/// Enum with a single member, Accessory, set explicitly to 5.
/// </summary>
public enum AnimatorLayer
{
    Accessory = 5
}
