/// <summary>
/// Value struct telling an item detail view which item to show, whether it can be bought and
/// whether to show the model.
/// </summary>
public struct ItemDetailViewModel
{
    public int ItemId;
    public bool CanBuy;
    public bool ShowModel;
}
