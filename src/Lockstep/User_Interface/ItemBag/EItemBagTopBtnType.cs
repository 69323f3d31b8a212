/// <summary>
/// Item bag top buttons: the four categories plus collocation.
/// </summary>
public enum EItemBagTopBtnType
{
    ClothesBtn,
    AccessoryBtn,
    JewelryBtn,
    PropsBtn,
    CollocationBtn
}
