/// <summary>
/// Lists six couple states, numbered from zero with None first.
/// </summary>
public enum CoupleState
{
    None,
    InLove,
    Married,
    Divorcing,
    BrokeUp,
    Divorced
}
