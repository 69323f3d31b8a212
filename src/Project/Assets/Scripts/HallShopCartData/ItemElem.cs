/*
 * Draws one inventory entry: its name, count, VIP, time-limit and no-sell labels, equipped and
 * collocation markers, a red "new" dot, and its cooldown and lifetime countdowns. IntiItemElem
 * fills everything from a BasicItem and then turns on per-frame updating. Update counts whole
 * seconds and decreases the item's m_nLeftCDTime and m_nLeftLiveTime in place, refreshing the
 * texts as it goes. GetTimeToShow turns those second counts into localised text. Clicks go to the
 * callback given at init.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

/// <summary>物品小预览界面</summary>
public class ItemElem : CommonItemBrief
{
    /// <summary>物品名</summary>
    [SerializeField] private Text m_NameText;
    /// <summary>已被收纳</summary>
    [SerializeField] private GameObject m_InColIcon;
    /// <summary>已装备</summary>
    [SerializeField] private GameObject m_EquipedIcon;

    /// <summary>持有个数</summary>
    [SerializeField] private Text m_ItemCountText;
    /// <summary>持续时间</summary>
    [SerializeField] private Text m_DurationText;
    /// <summary>操作按钮</summary>
    [SerializeField] private GameObject m_OpBtns;
    /// <summary>选中框</summary>
    [SerializeField] private GameObject m_SelectedFrame;

    /// <summary>cd时间</summary>
    [SerializeField] private Text m_CdTimeText;
    /// <summary>cd遮罩</summary>
    [SerializeField] private Image m_CdMask;

    /// <summary> 红点 </summary>
    [SerializeField] private GameObject m_RedPoint;

    /// <summary>VIP标签</summary>
    [SerializeField] private GameObject m_VipLabel;
    /// <summary>限时</summary>
    [SerializeField] private GameObject m_TimeLimited;
    /// <summary>不可出售标签</summary>
    [SerializeField] private GameObject m_NoSellObj;

    /// <summary>CD刷新</summary>
    private bool m_BeginUpdate = false;
    /// <summary>
    /// Cooldown length from the item's static data; it is the denominator of the mask's fill ratio.
    /// </summary>
    private int m_CdDuration = 0;
    /// <summary>
    /// Accumulates frame time until one second has passed.
    /// </summary>
    private float m_TimeCounter = 0f;
    private System.Action<ItemElem> m_ItemClickAction;

    private bool m_IsSelected;
    /// <summary>
    /// The setters keep each marker object in step with its flag.
    /// </summary>
    public bool IsSelected
    {
        get { return m_IsSelected; }
        set 
        { 
            m_SelectedFrame.gameObject.SetActive(value);
            m_IsSelected = value; 
        }
    }

    private bool m_IsEquiped;
    public bool IsEquiped
    {
        get { return m_IsEquiped; }
        set 
        { 
            m_EquipedIcon.SetActive(value);
            m_IsEquiped = value; 
        }
    }

    private bool m_IsInCol;
    public bool IsInCol
    {
        get { return m_IsInCol; }
        set 
        {
            m_InColIcon.SetActive(value);
            m_IsInCol = value; 
        }
    }

    public BasicItem ItemData
    {
        get;
        private set;
    }

    public void IntiItemElem(BasicItem item, System.Action<ItemElem> itemClickAction)
    {
        // The base icon gets the id, count and remaining lifetime. Updating is paused while the
        // fields below are replaced.
        base.InitItem(new CommonItemInfo { ItemId = item.m_nId, Count = item.Count, LeftTime = item.m_nLeftLiveTime }, false, true);

        m_BeginUpdate = false;
        ItemData = item;
        m_ItemClickAction = itemClickAction;

        m_VipLabel.SetActive(item.ItemInfo.VIPLevelReq > 0);
        m_TimeLimited.SetActive(!GlobalFunc.IsMaxDateTime(item.ItemInfo.Timeout));

        MomoGoods mGood = MomoMallData.Instance.GetMomoGoodByItemId(item.m_nId);
        m_NoSellObj.SetActive(mGood != null && mGood.IsNoSell);

        m_NameText.text = item.ItemInfo.Name;
        // Equipment shows no count; other items show "X" and the count.
        m_ItemCountText.text = ItemTypeFilter.IsEquip((StaticData.EItemType)item.ItemInfo.Type) ? string.Empty : "X" + item.m_nCount;

        if (item.m_nLeftCDTime > 0)
        {
            m_CdDuration = item.ItemInfo.CooldownDuration;
            m_CdTimeText.text = GetTimeToShow(ItemData.m_nLeftCDTime);
            // The mask fill is the share of cooldown left; for example, 30 seconds left of 60
            // gives 0.5.
            m_CdMask.fillAmount = (float)ItemData.m_nLeftCDTime / m_CdDuration;
            m_CdMask.gameObject.SetActive(true);
            m_CdTimeText.gameObject.SetActive(true);
        }
        else
        {
            m_CdMask.gameObject.SetActive(false);
            m_CdTimeText.gameObject.SetActive(false);
        }

        if (ItemTypeFilter.IsEquip((StaticData.EItemType)item.ItemInfo.Type))
        {
            // For equipment, a positive lifetime counts down, zero means expired, and a negative
            // value means permanent.
            if (item.m_nLeftLiveTime > 0)
            {
                m_DurationText.text = "<color=#E3FF00>" + GetTimeToShow(ItemData.m_nLeftLiveTime) + "</color>";
            }
            else if (item.m_nLeftLiveTime == 0)
            {
                m_DurationText.text = "<color=#FF0000>" + SystemTips.GetTipsContent("All_Expire") + "</color>";
            }
            else
            {
                m_DurationText.text = "<color=#E3FF00>" + SystemTips.GetTipsContent("All_Forever") + "</color>";
            }
        }
        else
        {
            // Non-equipment shows only permanent or time-limited, based on the static timeout
            // rather than a countdown.
            m_DurationText.text = "<color=#E3FF00>" + (GlobalFunc.IsMaxDateTime(item.ItemInfo.Timeout) ? SystemTips.GetTipsContent("All_Forever") : SystemTips.GetTipsContent("Item_TimeLimit")) + "</color>";
        }

        IsEquiped = item.m_IsEquiped;
        IsInCol = ItemBagLogic.Instance.IsItemInAnyCollocations(item.m_nId);
        IsSelected = false;

        ItemBagControl bagContrl = FindObjectOfType<ItemBagControl>();
        // The red dot needs an ItemBagControl in the scene; without one it stays hidden.
        m_RedPoint.SetActive(bagContrl != null && bagContrl.IsNewestItem(item.m_nId));
        m_TimeCounter = 0f;
        m_BeginUpdate = true;
    }

    /// <summary>物体图标点击事件</summary>
    public override void OnItemClick()
    {
        if (m_ItemClickAction != null)
        {
            m_ItemClickAction(this);
        }
        // Clicking clears the red dot after the callback runs.
        m_RedPoint.SetActive(false);
    }

    /// <summary>查看详情按钮点击</summary>
    public void OnDetailBtnClick()
    {
        base.ShowDetailView();
    }

    protected override void Update()
    {
        if (m_BeginUpdate)
        {
            base.Update();
            m_TimeCounter += Time.deltaTime;
            // Once a full second has accumulated, each countdown drops by one second and the
            // counter restarts at zero.
            if (m_TimeCounter >= 1f)
            {
                if (ItemData.m_nLeftCDTime > 0)
                {
                    // A cooldown of one second or less ends here: it is set to 0 and the mask and
                    // text are hidden.
                    if (ItemData.m_nLeftCDTime <= 1)
                    {
                        m_CdTimeText.gameObject.SetActive(false);
                        m_CdMask.gameObject.SetActive(false);
                        ItemData.m_nLeftCDTime = 0;
                    }
                    else
                    {
                        ItemData.m_nLeftCDTime -= 1;
                        m_CdTimeText.text = GetTimeToShow(ItemData.m_nLeftCDTime);
                        m_CdMask.fillAmount = (float)ItemData.m_nLeftCDTime / m_CdDuration;
                    }
                }
                
                // Only equipment with a positive lifetime counts down; reaching zero switches the
                // text to expired.
                if (ItemTypeFilter.IsEquip((StaticData.EItemType)ItemData.ItemInfo.Type) && ItemData.m_nLeftLiveTime > 0)
                {
                    if (ItemData.m_nLeftLiveTime <= 1)
                    {
                        ItemData.m_nLeftLiveTime = 0;
                        m_DurationText.text = "<color=#FF0000>" + SystemTips.GetTipsContent("All_Expire") + "</color>";
                    }
                    else
                    {
                        ItemData.m_nLeftLiveTime -= 1;
                        m_DurationText.text = "<color=#E3FF00>" + GetTimeToShow(ItemData.m_nLeftLiveTime) + "</color>";
                    }
                }
                m_TimeCounter = 0f;
            }
        }
    }

    private string GetTimeToShow(int time)
    {
        // Shows only the two largest units. For example, 45 gives seconds, 125 gives 2 minutes,
        // 3725 gives 1 hour 2 minutes, and 90061 gives 1 day 1 hour.
        int second = time % 60;
        int minute = time / 60;

        if (minute == 0)
        {
            return string.Concat(second, SystemTips.GetTipsContent("All_Second"));
        }
        else if (minute < 60)
        {
            return string.Concat(minute, SystemTips.GetTipsContent("All_Minute"));
        }
        else
        {
            int hour = minute / 60;
            minute = minute % 60;
            if (hour < 24)
            {
                return string.Concat(hour, SystemTips.GetTipsContent("All_Hour"), minute, SystemTips.GetTipsContent("All_Minute"));
            }
            else
            {
                int day = hour / 24;
                hour = hour % 24;
                return string.Concat(day, SystemTips.GetTipsContent("All_Day"), hour, SystemTips.GetTipsContent("All_Hour"));
            }
        }
    }
}
