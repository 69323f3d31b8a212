/*
 * One goods cell of the mall. InitItem shows the item's name, its price (discounted when the mall
 * data says so), the discount and not-for-sale tags, and the highlight. Clicks go to the owning
 * mall control, which tries on equipment, moves the highlight, adds the goods to the cart or opens
 * the wish option.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class MallGoodElement : CommonItemBase
{
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private Text m_PriceText;
    [SerializeField]
    private GameObject m_HighLight;
    [SerializeField]
    private GameObject m_DiscountTag;
    [SerializeField]
    private GameObject m_NoSellTag;
    [SerializeField]
    private RectTransform m_BuyBtn;

    private MomoGoods m_Good;
    private MoMoMallControl m_MallControl;

    public RectTransform BuyBtn
    {
        get { return m_BuyBtn; }
    }

    public void InitItem(MomoGoods good, MoMoMallControl mallControl, bool isMaleShow, int curSelectGoodId)
    {
        m_Good = good;
        m_MallControl = mallControl;
        base.InitItem(good.ItemId, false, false);
        m_NameText.text = ItemStaticData != null ? ItemStaticData.Name : string.Empty;
        bool isDiscount = MomoMallData.Instance.IsDiscount(good);
        // Takes the first time-or-count entry's price, or 0 when the goods has none.
        int price = good.listTimerOrCountData.Count > 0 ? good.listTimerOrCountData[0].price : 0;
        // Discount is a percent worked in decimal and rounded up: price 99 at 85 gives 84.15,
        // shown as 85.
        m_PriceText.text = (isDiscount ? (int)System.Math.Ceiling(price * good.Discount / 100m) : price).ToString();
        m_DiscountTag.SetActive(isDiscount);
        m_NoSellTag.SetActive(good.IsNoSell);
        m_BuyBtn.gameObject.SetActive(!good.IsNoSell);
        ChangeHightLightState(curSelectGoodId);
        gameObject.SetActive(true);
    }

    public void ChangeHightLightState(int selectGoodId)
    {
        // Lit only for the selected goods id; with no goods set it stays off.
        m_HighLight.SetActive(m_Good != null && m_Good.Id == selectGoodId);
    }

    public override void OnItemClick()
    {
        if (ItemStaticData != null && ItemStaticData.IsEquip())
        {
            m_MallControl.OnTryOnCloth(ItemStaticData);
        }
        m_MallControl.UpdateGoodsHightLightState(m_Good.Id);
    }

    public void OnBuyBtnClick()
    {
        m_MallControl.PutGoodShoppingCart(m_Good.Id);
    }

    public void OnWishBtnClick()
    {
        m_MallControl.OnShowWishOption(m_Good);
    }
}
