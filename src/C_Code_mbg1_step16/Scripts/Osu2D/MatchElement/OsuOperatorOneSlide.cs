/// <summary>
/// Match operator that adds nothing to its base type.
/// </summary>
public class OsuOperatorOneSlide : OsuMatchOperator
{
}
