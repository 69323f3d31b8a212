/*
 * Card for one wish, built on CommonItemBrief. RefreshUi sets up the base item from the wish's
 * item id, count and duration, then shows the name and the stars as "current/needed". For the
 * player's own wish it shows receive and delete, with receive enabled only once enough stars are
 * collected. For someone else's wish it shows light, enabled only while stars are still short.
 * Button handlers pass WishItem to callbacks set by the owner; delete asks for confirmation first.
 */
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class WishItemCtrl : CommonItemBrief
{
    [SerializeField]
    private Text ItemNameTxt;

    [SerializeField]
    private Text m_StarCountTxt;

    [SerializeField]
    private Button m_ReceiveBtn;

    [SerializeField]
    private Button m_DelBtn;

    [SerializeField]
    private Button m_LightBtn;

    public System.Action<WishItem> OnReceiveAction { get; set; }

    public System.Action<WishItem> OnDelAction { get; set; }

    public System.Action<WishItem> OnLightAction { get; set; }

    public WishItem WishItem { get; private set; }

    public void RefreshUi(WishItem item, bool isMyWish = true)
    {
        InitItem(new CommonItemInfo()
        {
            ItemId = item.itemId,
            Count = item.count,
            LeftTime = item.duration
        }, false, true);

        WishItem = item;
        ItemNameTxt.text = ItemStaticData.Name;
        // For example, 3 of 5 stars shows "3/5".
        m_StarCountTxt.text = item.wishStar + "/" + item.needWishStar;

        if (isMyWish)
        {
            m_ReceiveBtn.gameObject.SetActive(true);
            m_DelBtn.gameObject.SetActive(true);
            m_LightBtn.gameObject.SetActive(false);
            m_ReceiveBtn.interactable = item.wishStar >= item.needWishStar;
        }
        else
        {
            m_ReceiveBtn.gameObject.SetActive(false);
            m_DelBtn.gameObject.SetActive(false);
            m_LightBtn.gameObject.SetActive(true);
            m_LightBtn.interactable = item.wishStar < item.needWishStar;
        }
    }

    public void OnReceiveBtn()
    {
        if (OnReceiveAction != null)
        {
            OnReceiveAction(WishItem);
        }
    }

    public void OnDelBtn()
    {
        if (OnDelAction != null)
        {
            // Confirmation is shown only when a delete handler exists; DelWish checks the handler
            // again when the user answers yes.
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent("Do you really want to delete this wish?", string.Empty), DelWish);
        }
    }

    public void OnLightBtn()
    {
        if (OnLightAction != null)
        {
            OnLightAction(WishItem);
        }
    }

    private void OnDisable()
    {
        ReleaseAtlas();
    }

    private void DelWish()
    {
        if (OnDelAction != null)
        {
            OnDelAction(WishItem);
        }

        // The atlas is released after a delete as well as on disable.
        ReleaseAtlas();
    }
}
