/*
 * A shopping-cart row that shows one CartGood and writes the player's choices back into it.
 * RefreshData fills the name, the selection toggle and one toggle per buy option; the toggle
 * handlers then change the good's IsSelected or Index and ask the cart control to recompute the
 * total. m_IsRefreshing keeps the handlers from acting while RefreshData sets the toggles itself.
 * Delete takes the good out of the cart and into the records, then rebuilds the cart rows.
 * InitTemplate must run before any handler, because the handlers use the controls it stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class CartItem : CommonItemBase
{
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private Toggle m_SelectToggle;
    [SerializeField]
    private Toggle[] m_BuyTypeToggles;
    [SerializeField]
    private GameObject m_HighLight;

    private CartGood m_CartGood;
    private ShoppingCartControl m_CartControl;
    private WishPanelControl m_WishPanelControl;
    /// <summary>
    /// True only inside RefreshData. Setting isOn there fires the toggles' callbacks, and without
    /// this guard those callbacks would overwrite the good's choices and recompute totals halfway
    /// through a refresh.
    /// </summary>
    private bool m_IsRefreshing = false;

    public Toggle[] BuyTypeToggles
    {
        get { return m_BuyTypeToggles; }
    }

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
        m_IsRefreshing = true;
        m_CartGood = good;
        base.InitItem(good.MomoGood.ItemId, false, false);
        m_NameText.text = good.itemStaticData != null ? good.itemStaticData.Name : string.Empty;
        m_SelectToggle.isOn = good.IsSelected;
        for (int i = 0; i < m_BuyTypeToggles.Length; i++)
        {
            // Toggles past the good's option count are hidden. For example, with three toggles and
            // two options, toggle 2 is hidden.
            bool show = i < good.MomoGood.listTimerOrCountData.Count;
            m_BuyTypeToggles[i].gameObject.SetActive(show);
            if (show)
            {
                int timeOrCount = good.MomoGood.listTimerOrCountData[i].timeOrCount;
                // Equipment labels show the option as a duration. Other items show the count with
                // a tip suffix. Either way the option's price follows after ": ".
                m_BuyTypeToggles[i].GetComponentInChildren<Text>(true).text = (good.itemStaticData != null && good.itemStaticData.IsEquip() ? GlobalFunc.GetItemDurationStr(timeOrCount) : timeOrCount + SystemTips.GetTipsContent("All_One")) + ": " + good.MomoGood.listTimerOrCountData[i].price;
                // The stored Index picks the toggle that is on. It is the same position as in
                // listTimerOrCountData.
                m_BuyTypeToggles[i].isOn = i == good.Index;
            }
        }
        SetHightLight(false);
        gameObject.SetActive(true);
        m_IsRefreshing = false;
    }

    public CartGood GetCartGoodInfo()
    {
        // A hidden, pooled row reports no good, so rows that are not in use give null.
        return gameObject.activeSelf ? m_CartGood : null;
    }

    public void SetHightLight(bool flag)
    {
        m_HighLight.SetActive(flag);
    }

    public void HideSelf()
    {
        m_CartGood = null;
        gameObject.SetActive(false);
    }

    public void OnSelectToggle(bool isOn)
    {
        if (m_IsRefreshing || m_CartGood == null)
        {
            return;
        }
        m_CartGood.IsSelected = isOn;
        m_CartControl.CalcGoodsTotalPrice();
    }

    public void OnBuyTypeToggle(Toggle toggle)
    {
        // Switching within a group also fires for the toggle that turns off. Only the toggle that
        // turns on is taken.
        if (m_IsRefreshing || m_CartGood == null || !toggle.isOn)
        {
            return;
        }
        // The toggle's position in the array becomes the buy-option index that RefreshData reads
        // back.
        m_CartGood.Index = System.Array.IndexOf(m_BuyTypeToggles, toggle);
        m_CartControl.CalcGoodsTotalPrice();
    }

    public void OnDeleteBtnClick()
    {
        // The good is removed from the cart and then added to the records, before the cart rows
        // are rebuilt.
        ShoppingCartData.Instance.RemoveCartGoodByGoodId(m_CartGood.GoodId);
        ShoppingCartData.Instance.AddRecordGood(m_CartGood.GoodId);
        m_CartControl.SetAsLastItem(this);
        m_CartControl.RefreshCartItems();
    }

    public void OnWishBtnClick()
    {
        m_WishPanelControl.RefreshData(m_CartGood.MomoGood);
    }
}
