/// <summary>
/// Sort choices for mall goods: Default is zero, PriceUp is one and PriceDown is two.
/// </summary>
public enum MomoMallGoodSortType
{
    Default,
    PriceUp,
    PriceDown
}
