/// <summary>
/// Value type holding an item id, its count and remaining time.
/// </summary>
public struct CommonItemInfo
{
    public int ItemId;
    public int Count;
    public int LeftTime;
}
