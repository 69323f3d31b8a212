/// <summary>
/// Lists five mall goods filter values, numbered from zero, Recommend first.
/// </summary>
public enum EMomoMallGoodFilterType
{
    Recommend,
    Clothes,
    Accessories,
    Jewelry,
    Props
}
