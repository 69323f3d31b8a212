/// <summary>
/// Intro display sizes: Big is zero and Small is one.
/// </summary>
public enum IntroType
{
    Big,
    Small
}
