/*
 * Shows four jewelry slots (neck, ear and two fingers), each a CommonItemBase view with the static
 * data of its item kept beside it. SetJewelry fills or empties one slot, ResetJewelryItem empties
 * it, and a click on a slot passes its stored item to OnJewelryItemClickAction. Any other item
 * type maps to no slot: lookups give null and setting does nothing.
 */
using System;
using StaticData;
using UnityEngine;

public class ItemBagJewelryGroup : MonoBehaviour
{
    [SerializeField]
    private CommonItemBase m_NeckItem;
    [SerializeField]
    private CommonItemBase m_EarItem;
    [SerializeField]
    private CommonItemBase m_LeftFingerItem;
    [SerializeField]
    private CommonItemBase m_RightFingerItem;

    /// <summary>
    /// Data of the item in each slot; null marks an empty slot, whose click then does nothing.
    /// </summary>
    private ItemStaticData m_NeckInfo;
    private ItemStaticData m_EarInfo;
    private ItemStaticData m_LeftFingerInfo;
    private ItemStaticData m_RightFingerInfo;

    public Action<ItemStaticData> OnJewelryItemClickAction { get; set; }

    public ItemStaticData GetItemInfoByType(EItemType type)
    {
        switch (type)
        {
            case EItemType.Jewelry_Neck:
                return m_NeckInfo;
            case EItemType.Jewelry_Ear:
                return m_EarInfo;
            case EItemType.Jewelry_LeftFinger:
                return m_LeftFingerInfo;
            case EItemType.Jewelry_RightFinger:
                return m_RightFingerInfo;
        }
        return null;
    }

    public void SetJewelry(EItemType type, ItemStaticData itemInfo)
    {
        // An unknown type returns before any field changes.
        CommonItemBase item = GetItemByType(type);
        if (item == null)
        {
            return;
        }
        switch (type)
        {
            case EItemType.Jewelry_Neck:
                m_NeckInfo = itemInfo;
                break;
            case EItemType.Jewelry_Ear:
                m_EarInfo = itemInfo;
                break;
            case EItemType.Jewelry_LeftFinger:
                m_LeftFingerInfo = itemInfo;
                break;
            case EItemType.Jewelry_RightFinger:
                m_RightFingerInfo = itemInfo;
                break;
        }
        // A filled slot shows the item by its id; an empty one releases its atlas and is hidden.
        if (itemInfo != null)
        {
            item.InitItem(itemInfo.Id, false, false);
            item.SetViewVisible(true);
        }
        else
        {
            item.ReleaseAtlas();
            item.SetViewVisible(false);
        }
    }

    public void ResetJewelryItem(EItemType type)
    {
        SetJewelry(type, null);
    }

    public void ReleaseJewelryAtlas()
    {
        // Releases all four views' atlases, whatever their slots hold.
        m_NeckItem.ReleaseAtlas();
        m_EarItem.ReleaseAtlas();
        m_LeftFingerItem.ReleaseAtlas();
        m_RightFingerItem.ReleaseAtlas();
    }

    /// <summary>
    /// The int is cast to EItemType, so only a jewelry value reaches a slot; an empty slot or a
    /// missing listener does nothing.
    /// </summary>
    public void OnClickJewelry(int type)
    {
        ItemStaticData itemInfo = GetItemInfoByType((EItemType)type);
        if (itemInfo != null && OnJewelryItemClickAction != null)
        {
            OnJewelryItemClickAction(itemInfo);
        }
    }

    private CommonItemBase GetItemByType(EItemType type)
    {
        switch (type)
        {
            case EItemType.Jewelry_Neck:
                return m_NeckItem;
            case EItemType.Jewelry_Ear:
                return m_EarItem;
            case EItemType.Jewelry_LeftFinger:
                return m_LeftFingerItem;
            case EItemType.Jewelry_RightFinger:
                return m_RightFingerItem;
        }
        return null;
    }
}
