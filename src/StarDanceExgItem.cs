/*
 * One entry in the exchange list: InitItem fills the item brief, the star cost, the name and the
 * VIP and time-limited labels, and clears the selection. Clicks go to the owning StarDanceExgView,
 * which receives this item on selection and the stored index, star cost and item info on exchange.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

public class StarDanceExgItem : CommonItemBrief
{
    [SerializeField]
    private Text m_CostText;
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private GameObject m_ExgBtn;
    [SerializeField]
    private GameObject m_VipLabel;
    [SerializeField]
    private GameObject m_TimeLimited;

    int m_Index;
    int m_StarCount;
    StarDanceExgView m_ExchangeView;
    bool m_IsSelected;
    public ItemAddInfo ItemInfo { get; private set; }
    /// <summary>
    /// Setting this also shows or hides the exchange button, so only a selected entry offers
    /// exchange.
    /// </summary>
    public bool IsSelected
    {
        get
        {
            return m_IsSelected;
        }
        set
        {
            m_IsSelected = value;
            m_ExgBtn.SetActive(value);
        }
    }
    public void InitItem(int index, ItemAddInfo itemInfo, int starCount, StarDanceExgView exchangeView)
    {
        base.InitItem(new CommonItemInfo()
        {
            ItemId = itemInfo.ItemId,
            Count = itemInfo.ItemCount,
            LeftTime = itemInfo.ItemDuration
        }, false, true);
        m_Index = index;
        ItemInfo = itemInfo;
        m_StarCount = starCount;
        m_NameText.text = ItemStaticData != null ? ItemStaticData.Name : string.Empty;
        IsSelected = false;
        m_ExchangeView = exchangeView;
        m_CostText.text = m_StarCount.ToString();
        m_VipLabel.SetActive(ItemStaticData != null && ItemStaticData.VIPLevelReq > 0);
        // The time-limited label shows when the item's Timeout is not the maximum date.
        m_TimeLimited.SetActive(ItemStaticData != null && !GlobalFunc.IsMaxDateTime(ItemStaticData.Timeout));
        SetViewVisible(true);
    }

    #region 按钮点击
    public void OnDetailBtnClick()
    {
        base.ShowDetailView();
    }

    public void OnExchangeBtnClick()
    {
        m_ExchangeView.OnExgBtnClick(m_Index, m_StarCount, ItemInfo);
    }
    #endregion 按钮点击

    public override void OnItemClick()
    {
        m_ExchangeView.OnItemClick(this);
    }

    private void OnDisable()
    {
        // Frees the brief's atlases whenever the entry is deactivated.
        base.ReleaseAtlas();
    }
}
