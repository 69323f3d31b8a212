/*
 * Classifies an item type by testing it against inclusive ranges of EItemType, so every result
 * depends on the order in which the enum declares its members. IsEquip combines the cloth,
 * accessory and jewelry tests, while props are tested separately.
 */
using StaticData;

/// <summary>
/// 物品类型分类：服装、配饰、首饰、道具
/// </summary>
public static class ItemTypeFilter
{
    public static bool IsCloth(EItemType type)
    {
        // Both ends are inclusive, so any member declared between Cloth_Hair and Cloth_Hand also
        // counts as cloth.
        return type >= EItemType.Cloth_Hair && type <= EItemType.Cloth_Hand;
    }

    public static bool IsAccessory(EItemType type)
    {
        return type >= EItemType.Cloth_Head && type <= EItemType.Accessory_Leg;
    }

    public static bool IsJewelry(EItemType type)
    {
        return type >= EItemType.Jewelry_Neck && type <= EItemType.Jewelry_RightFinger;
    }

    public static bool IsProps(EItemType type)
    {
        return type >= EItemType.Props_Basic && type <= EItemType.Props_Scenario;
    }

    public static bool IsEquip(EItemType type)
    {
        return IsCloth(type) || IsAccessory(type) || IsJewelry(type);
    }
}
