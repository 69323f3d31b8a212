/// <summary>
/// Item bag filter categories: clothes, accessories, jewelry and props.
/// </summary>
public enum EBagFilterType
{
    Clothes,
    Accessory,
    Jewelry,
    Props
}
