/*
 * Shows a new mark on each category button of the item bag and forwards button clicks to the
 * ItemBagControl. RefreshView must run before any click, since it stores the control that the
 * click handlers call.
 */
using StaticData;
using UnityEngine;

public class ItemBagTopButtons : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ClothesNewMark;
    [SerializeField]
    private GameObject m_AccessoryNewMark;
    [SerializeField]
    private GameObject m_JewelryNewMark;
    [SerializeField]
    private GameObject m_PropsNewMark;

    private ItemBagControl m_ItemBagControl;

    public void RefreshView(ItemBagControl itemBagControl)
    {
        m_ItemBagControl = itemBagControl;
        bool clothes = false, accessory = false, jewelry = false, props = false;
        // A category is marked when any item from the logic's newest list is both found in static
        // data and still newest for the control; one item can mark several categories if more than
        // one test holds.
        foreach (int itemId in ItemBagLogic.Instance.GetAllNewestItems())
        {
            ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
            if (itemData == null || !itemBagControl.IsNewestItem(itemId))
            {
                continue;
            }
            clothes |= itemData.IsCloth();
            accessory |= itemData.IsAccessory();
            jewelry |= itemData.IsJewelry();
            props |= itemData.IsProps();
        }
        m_ClothesNewMark.SetActive(clothes);
        m_AccessoryNewMark.SetActive(accessory);
        m_JewelryNewMark.SetActive(jewelry);
        m_PropsNewMark.SetActive(props);
    }

    /// <summary>
    /// Each handler passes its own button's EItemBagTopBtnType to OnClickFilterType.
    /// </summary>
    public void OnCollocationBtnClick()
    {
        m_ItemBagControl.OnClickFilterType(EItemBagTopBtnType.CollocationBtn);
    }

    public void OnClothesBtnClick()
    {
        m_ItemBagControl.OnClickFilterType(EItemBagTopBtnType.ClothesBtn);
    }

    public void OnAccessoryBtnClick()
    {
        m_ItemBagControl.OnClickFilterType(EItemBagTopBtnType.AccessoryBtn);
    }

    public void OnJewelryBtnClick()
    {
        m_ItemBagControl.OnClickFilterType(EItemBagTopBtnType.JewelryBtn);
    }

    public void OnPropsBtnClick()
    {
        m_ItemBagControl.OnClickFilterType(EItemBagTopBtnType.PropsBtn);
    }
}
