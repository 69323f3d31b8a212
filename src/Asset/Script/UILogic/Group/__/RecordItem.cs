/*
 * A row of the cart's record list. RefreshData shows a good's name and the price of its first buy
 * option, or nothing when the good has no options. Add puts the good back into the cart and
 * refreshes both lists. Delete removes only the record and refreshes the record list. The handlers
 * expect a row that InitTemplate has set up and RefreshData has filled, because HideSelf clears
 * the good.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordItem : CommonItemBase
{
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private Text m_PriceText;

    private CartGood m_CartGood;
    private ShoppingCartControl m_CartControl;
    private WishPanelControl m_WishPanelControl;

    public void InitTemplate(Transform parent, ShoppingCartControl cartControl, WishPanelControl wishPanelControl)
    {
        m_CartControl = cartControl;
        m_WishPanelControl = wishPanelControl;
        transform.SetParent(parent);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
    }

    public void RefreshData(CartGood good)
    {
        m_CartGood = good;
        base.InitItem(good.MomoGood.ItemId, false, false);
        m_NameText.text = good.itemStaticData != null ? good.itemStaticData.Name : string.Empty;
        // Only the first option's price is shown, even when the good has several buy options.
        m_PriceText.text = good.MomoGood.listTimerOrCountData.Count > 0 ? good.MomoGood.listTimerOrCountData[0].price.ToString() : string.Empty;
        gameObject.SetActive(true);
    }

    public void HideSelf()
    {
        m_CartGood = null;
        gameObject.SetActive(false);
    }

    public void OnAddToCartBtnClick()
    {
        ShoppingCartData.Instance.AddCartGood(m_CartGood.GoodId);
        m_CartControl.RefreshCartItems();
        // Both lists are refreshed, because adding to the cart changes the cart rows as well as
        // the record rows.
        m_CartControl.RefreshRecordItems();
    }

    public void OnDeleteBtnClick()
    {
        ShoppingCartData.Instance.RemoveRecordByGoodId(m_CartGood.GoodId);
        m_CartControl.RefreshRecordItems();
    }

    public void OnWishBtnClick()
    {
        m_WishPanelControl.RefreshData(m_CartGood.MomoGood);
    }
}
