/// <summary>
/// Sub-join type whose only member, Audiance, has value 5.
/// </summary>
public enum EPlayerSubJoinType
{
    Audiance = 5
}
