/// <summary>
/// Easing choices: Linear is zero and Spring is one.
/// </summary>
public enum EaseType
{
    Linear,
    Spring
}
