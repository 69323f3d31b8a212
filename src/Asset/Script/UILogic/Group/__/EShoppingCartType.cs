/// <summary>
/// The three shopping cart kinds: Normal, QuickCart and MallCart.
/// </summary>
public enum EShoppingCartType
{
    Normal,
    QuickCart,
    MallCart
}
